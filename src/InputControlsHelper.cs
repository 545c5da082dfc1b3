using System.Collections.Generic;
using Rewired;

/// <summary>
/// Input controls helper.
/// Simplify Rewired integration
/// </summary>
public static class InputControlsHelper
{
    private static Rewired.Player _player;

    /* scare methods + input action id */

    /// <summary>
    /// Input action ids, as the screens name them
    /// </summary>
    public static class Action
    {
        public const int Play = RewiredConsts.Action.TogglePlay;
        public const int DisplayObjective = RewiredConsts.Action.Objective;
        public const int SelectPause = RewiredConsts.Action.SelectPause;
        public const int DeselectPause = RewiredConsts.Action.CancelPause;
        public const int SelectLocation = RewiredConsts.Action.SelectLocation;
        public const int SelectionCancel = RewiredConsts.Action.CancelLocation;
        public const int NextCapsuleItem = RewiredConsts.Action.SummaryMoveRight;
        public const int PreviousCapsuleItem = RewiredConsts.Action.SummaryMoveLeft;
        public const int PanHorizontal = RewiredConsts.Action.PanHorizontal;
        public const int PanVertical = RewiredConsts.Action.PanVertical;
        public const int ZoomIn = RewiredConsts.Action.ZoomIn;
        public const int ZoomOut = RewiredConsts.Action.ZoomOut;
        public const int ResetCamera = RewiredConsts.Action.ResetCamera;
        public const int PauseCancel = RewiredConsts.Action.CancelBackResume;
        public const int PauseQuit = RewiredConsts.Action.CancelBackQuit;
        public const int PauseManual = RewiredConsts.Action.CancelManual;
    }

    public static class InputButton
    {
        public const int Cancel = RewiredConsts.Action.UICancel;
        public const int LeftBumper = RewiredConsts.Action.ManualSectionLeft;
        public const int RightBumper = RewiredConsts.Action.ManualSectionRight;
    }

    public static class UIButtons
    {
        public const int Pause = RewiredConsts.Action.UIMenu;
    }

    /// <summary>
    /// Map category ids, as the screens name them
    /// </summary>
    public static class Map
    {
        public const int Default = RewiredConsts.Category.IG_Default;
        public const int GameSelection = RewiredConsts.Category.IG_LocationNavigation;
        public const int Pause = RewiredConsts.Category.IG_PauseMenu;
    }

    /// <summary>
    /// Call it in Awake of main script
    /// Sets init data
    /// </summary>
    public static void Init()
    {
        _player = ReInput.players.GetPlayer(0);
    }

    /// <summary>
    /// Determines whether this instance has joystick connected
    /// </summary>
    /// <returns><c>true</c> if this instance has joystick connected; otherwise, <c>false</c>.</returns>
    public static bool HasJoystickConnected()
    {
        if(_player != null && _player.controllers != null && _player.controllers.joystickCount > 0)
            return true;

        return false;
    }

    /// <summary>
    /// Gets the type of the controller.
    /// </summary>
    /// <returns>The controller type.</returns>
    public static ControllerType GetControllerType()
    {
        Controller lastController = _player.controllers.GetLastActiveController();

        if(lastController != null)
            return lastController.type;

        // If nothing found
        return ControllerType.Custom;
    }

    /// <summary>
    /// Indicates if player can and is using vibration motor
    /// Starts Vibration, stop it after duration sec
    /// </summary>
    public static void SetVibration(float motorLevel = 0.5f, float duration = 0.5f)
    {
        if(_player != null && _player.controllers != null)
        {
            IList<Joystick> js = _player.controllers.Joysticks;

            foreach(Joystick j in js)
            {
                // Vibration available ?
                if(j.supportsVibration && j.vibrationMotorCount > 0)
                    j.SetVibration(0, motorLevel, duration);
            }
        }
    }

    /// <summary>
    /// Is the specified button action pressed (with keyboard or joystick)
    /// </summary>
    /// <param name="inputAction">Input action id.</param>
    public static bool GetButton(int inputAction)
    {
        return _player.GetButton(inputAction);
    }

    /// <summary>
    /// Indicates whether specified button action was down this frame
    /// </summary>
    public static bool GetButtonDown(int inputAction)
    {
        return _player.GetButtonDown(inputAction);
    }

    /// <summary>
    /// Indicates whether specified button action was up this frame
    /// </summary>
    public static bool GetButtonUp(int inputAction)
    {
        return _player.GetButtonUp(inputAction);
    }

    /// <summary>
    /// Return the float value of an axis input
    /// </summary>
    public static float GetAxis(int inputAction)
    {
        return _player.GetAxis(inputAction);
    }


    /* rewired machine methods */

    /// <summary>
    /// Enables/disables "Default" maps in the specified category
    /// </summary>
    /// <param name="state"><c>true</c> to enable, <c>false</c> to disable.</param>
    /// <param name="categoryId">Category identifier.</param>
    public static void SetMapsEnabled(bool state, int categoryId)
    {
        _player.controllers.maps.SetMapsEnabled(state, categoryId);
    }

    /// <summary>
    /// Enables/disables "Default" maps in every category
    /// </summary>
    public static void SetMapsEnabled(bool state)
    {
        SetAllMapsEnabled(state);
    }

    /// <summary>
    /// Enables/disables all "Default" maps
    /// </summary>
    /// <param name="state"><c>true</c> to enable, <c>false</c> to disable.</param>
    public static void SetAllMapsEnabled(bool state)
    {
        _player.controllers.maps.SetAllMapsEnabled(state);
    }

    /// <summary>
    /// Gets a list of ControllerMaps that are all of the specified Controller.Type
    /// and enable or disable them
    /// </summary>
    /// <param name="controllerType">Controller type.</param>
    /// <param name="isEnable"><c>true</c> to enable, <c>false</c> to disable.</param>
    public static void SetAllMapsOfControllerTypeEnablement(Rewired.ControllerType controllerType, bool isEnable)
    {
        // get maps of specified controller type
        IList<ControllerMap> controllerMaps = _player.controllers.maps.GetAllMaps(controllerType);

        // iterate through maps
        foreach(ControllerMap cm in controllerMaps)
        {
            cm.SetAllElementMapsEnabled(isEnable);
        }
    }
}
