/*
 * Maps each input action name to an integer ID as compile-time constants in a static class that
 * holds no state. Each constant carries a Rewired ActionIdFieldInfo attribute with a category name
 * and a friendly name equal to the field name, so anything reading the attribute by reflection
 * sees the same grouping as this file. The IDs run from 4 to 35 with no repeats and no gaps.
 * Declaration order follows category, not number.
 */
namespace RewiredConsts
{
    public static class Action
    {
        /// <summary>
        /// UI category, IDs 4 to 12 in order. Because these are const, callers in other assemblies
        /// keep the old number until they are rebuilt, so renumbering needs a full rebuild.
        /// </summary>
        [Rewired.Dev.ActionIdFieldInfo(
            categoryName = "UI", 
            friendlyName = "UIHorizontal")]
        public const int UIHorizontal = 4;

        [Rewired.Dev.ActionIdFieldInfo(
            categoryName = "UI", 
            friendlyName = "UIVertical")]
        public const int UIVertical = 5;

        [Rewired.Dev.ActionIdFieldInfo(
            categoryName = "UI", 
            friendlyName = "UISubmit")]
        public const int UISubmit = 6;

        [Rewired.Dev.ActionIdFieldInfo(
            categoryName = "UI", 
            friendlyName = "UICancel")]
        public const int UICancel = 7;

        [Rewired.Dev.ActionIdFieldInfo(
            categoryName = "UI", 
            friendlyName = "AnyPress")]
        public const int AnyPress = 8;

        [Rewired.Dev.ActionIdFieldInfo(
            categoryName = "UI", 
            friendlyName = "UIMenu")]
        public const int UIMenu = 9;

        [Rewired.Dev.ActionIdFieldInfo(
            categoryName = "UI", 
            friendlyName = "UISectionLeft")]
        public const int UISectionLeft = 10;

        [Rewired.Dev.ActionIdFieldInfo(
            categoryName = "UI", 
            friendlyName = "UISectionRight")]
        public const int UISectionRight = 11;

        [Rewired.Dev.ActionIdFieldInfo(
            categoryName = "UI", 
            friendlyName = "UIToggleSection")]
        public const int UIToggleSection = 12;

        /// <summary>
        /// InGame category starts at 13. IDs 13 to 23 follow declaration order, then the sequence
        /// breaks (25, 24, 28, then 29 to 33), since 26 and 27 are used by BackPanel further down.
        /// </summary>
        [Rewired.Dev.ActionIdFieldInfo(
            categoryName = "InGame", 
            friendlyName = "TogglePlay")]
        public const int TogglePlay = 13;

        [Rewired.Dev.ActionIdFieldInfo(
            categoryName = "InGame", 
            friendlyName = "Objective")]
        public const int Objective = 14;

        [Rewired.Dev.ActionIdFieldInfo(
            categoryName = "InGame", 
            friendlyName = "SelectPause")]
        public const int SelectPause = 15;

        [Rewired.Dev.ActionIdFieldInfo(
            categoryName = "InGame", 
            friendlyName = "SummaryMoveLeft")]
        public const int SummaryMoveLeft = 16;

        [Rewired.Dev.ActionIdFieldInfo(
            categoryName = "InGame", 
            friendlyName = "SummaryMoveRight")]
        public const int SummaryMoveRight = 17;

        [Rewired.Dev.ActionIdFieldInfo(
            categoryName = "InGame", 
            friendlyName = "SummaryRevenue")]
        public const int SummaryRevenue = 18;

        [Rewired.Dev.ActionIdFieldInfo(
            categoryName = "InGame", 
            friendlyName = "SummaryRefused")]
        public const int SummaryRefused = 19;

        [Rewired.Dev.ActionIdFieldInfo(
            categoryName = "InGame", 
            friendlyName = "SummaryOccupancy")]
        public const int SummaryOccupancy = 20;

        [Rewired.Dev.ActionIdFieldInfo(
            categoryName = "InGame", 
            friendlyName = "SelectLocation")]
        public const int SelectLocation = 21;

        [Rewired.Dev.ActionIdFieldInfo(
            categoryName = "InGame", 
            friendlyName = "CancelPause")]
        public const int CancelPause = 22;

        [Rewired.Dev.ActionIdFieldInfo(
            categoryName = "InGame", 
            friendlyName = "CancelBackResume")]
        public const int CancelBackResume = 23;

        /// <summary>
        /// CancelBackQuit is 25 and CancelManual below it is 24, so code that compares or iterates
        /// IDs numerically must not assume this file's order.
        /// </summary>
        [Rewired.Dev.ActionIdFieldInfo(
            categoryName = "InGame", 
            friendlyName = "CancelBackQuit")]
        public const int CancelBackQuit = 25;

        [Rewired.Dev.ActionIdFieldInfo(
            categoryName = "InGame", 
            friendlyName = "CancelManual")]
        public const int CancelManual = 24;

        /// <summary>
        /// CancelLocation is 28, the first number after the BackPanel pair, and the camera actions
        /// continue from 29 up to 33.
        /// </summary>
        [Rewired.Dev.ActionIdFieldInfo(
            categoryName = "InGame", 
            friendlyName = "CancelLocation")]
        public const int CancelLocation = 28;

        [Rewired.Dev.ActionIdFieldInfo(
            categoryName = "InGame", 
            friendlyName = "PanHorizontal")]
        public const int PanHorizontal = 29;

        [Rewired.Dev.ActionIdFieldInfo(
            categoryName = "InGame", 
            friendlyName = "PanVertical")]
        public const int PanVertical = 30;

        [Rewired.Dev.ActionIdFieldInfo(
            categoryName = "InGame", 
            friendlyName = "ZoomIn")]
        public const int ZoomIn = 31;

        [Rewired.Dev.ActionIdFieldInfo(
            categoryName = "InGame", 
            friendlyName = "ZoomOut")]
        public const int ZoomOut = 32;

        [Rewired.Dev.ActionIdFieldInfo(
            categoryName = "InGame", 
            friendlyName = "ResetCamera")]
        public const int ResetCamera = 33;

        /// <summary>
        /// BackPanel category. Its IDs 26 and 27 fill the gap in the InGame sequence, so a new
        /// action must take a number not already used anywhere in the class, such as 36.
        /// </summary>
        [Rewired.Dev.ActionIdFieldInfo(
            categoryName = "BackPanel", 
            friendlyName = "SectionExit")]
        public const int SectionExit = 26;

        [Rewired.Dev.ActionIdFieldInfo(
            categoryName = "BackPanel", 
            friendlyName = "SectionResume")]
        public const int SectionResume = 27;

        /// <summary>
        /// ManualPanel category, 34 and 35, the highest IDs in the class.
        /// </summary>
        [Rewired.Dev.ActionIdFieldInfo(
            categoryName = "ManualPanel", 
            friendlyName = "ManualSectionLeft")]
        public const int ManualSectionLeft = 34;

        [Rewired.Dev.ActionIdFieldInfo(
            categoryName = "ManualPanel", 
            friendlyName = "ManualSectionRight")]
        public const int ManualSectionRight = 35;
    }
}
