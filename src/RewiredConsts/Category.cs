/*
 * Integer IDs for categories, with the IG_ entries grouped after UI. Numbering skips 6 and does
 * not follow declaration order: IG_UIManual is 5 but comes after 7 and 8.
 */
namespace RewiredConsts
{
    public static class Category
    {
        public const int Default = 0;

        public const int UI = 1;

        public const int IG_Default = 2;

        public const int IG_PauseMenu = 3;
        
        public const int IG_UIDefault = 4;
        
        public const int IG_UIBackResumable = 7;

        public const int IG_UIBackNotResumable = 8;

        public const int IG_UIManual = 5;
        
        public const int IG_LocationNavigation = 9;
    }
}
