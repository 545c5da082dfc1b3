/// <summary>
/// Controller navigation modes: none, default, in-game elements or pause menu.
/// </summary>
public enum GameControllersNavigationModeEnum
{
    None,
    Default,
    InGameElements,
    PauseMenu
}
