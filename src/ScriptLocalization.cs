// The terms class I2 Localization generates into the game from its terms, with the terms the code reads.
namespace I2.Loc
{
    public static class ScriptLocalization
    {
        public static class general
        {
            public static string free { get { return LocalizationManager.GetTranslation("general/free"); } }
        }

        public static class tuto
        {
            public static string grant_free_shop { get { return LocalizationManager.GetTranslation("tuto/grant_free_shop"); } }
        }
    }
}
