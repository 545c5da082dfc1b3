public static class RewiredAction
{
    public const int UISwitch = RewiredConsts.Action.UIToggleSection;

    public const int UIBackToGame = RewiredConsts.Action.UICancel;

    public const int WheelLeft = RewiredConsts.Action.UISectionLeft;

    public const int WheelRight = RewiredConsts.Action.UISectionRight;

    public const int JoystickButton9 = RewiredConsts.Action.UIMenu;
}
