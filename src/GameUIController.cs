/*
 * Turns mouse, touch, keyboard and joystick input on the map screen into requests to the
 * GameController on the same GameObject, and turns that controller's callbacks into updates of the
 * panels reached through MapUICanvasController. Each frame, Update runs ManageInput, which does
 * nothing unless _listenToUserInput is set and picks a paused or unpaused set of actions from
 * _gameIsPaused. Pausing, resuming, day start and end, and the end-of-game flows change these two
 * flags, Time.timeScale and the navigation mode together, and most of them turn input back on
 * after a short real-time delay. The shop or influencer being edited is held in two fields that
 * are set here on selection and cleared only by the stop-editing callbacks.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

/// <summary>
/// The GameUIController MonoBehaviour implementation, controlling the UI in the scene
/// </summary>
public class GameUIController : MonoBehaviour
{
    #region IBEHAVIOURS_PUBLIC_PROPERTIES

    /// <summary>
    /// A value indicating whether the game is paused or not
    /// </summary>
    public bool GameIsPaused { get { return _gameIsPaused; } }
    #endregion

    #region IBEHAVIOURS_PRIVATE_FIELDS
    /// <summary>
    /// Fetched from the same GameObject in Awake; every camera, editing, buying, day and restart
    /// request made in this class goes through it.
    /// </summary>
    private GameController _gameController;

    // tutorial
    [SerializeField]
    private GameObject _tutorialPanel;
    /// <summary>
    /// Read from _tutorialPanel in Awake and left null when no panel is assigned; every tutorial
    /// hook here checks for null first, so null turns those hooks off and leaves shop editing, the
    /// light area and the back button unrestricted.
    /// </summary>
    private ITutorialController _tutorialController;

    /// UI Controllers
    [SerializeField]
    private MapUICanvasController _mapUICanvasController;

    /// Map Animated Sequences
    [Header("Map Animated Sequences")]
    [SerializeField]
    private GameObject _defaultMapAnimatedSequence;
    /// <summary>
    /// Used instead of _defaultMapAnimatedSequence only while the calendar special event is
    /// Halloween and this object carries an IMapAnimatedSequenceController.
    /// </summary>
    [SerializeField]
    private GameObject _halloweenMapAnimatedSequence;
    /// <summary>
    /// Chosen once in Awake. It stays null when neither sequence object yields the component, and
    /// then the map-animated raycast on release is skipped entirely.
    /// </summary>
    private IMapAnimatedSequenceController _mapAnimatedSequenceController;

    /// State
    private bool _listenToUserInput;
    /// <summary>
    /// Together with _listenToUserInput, this flag picks the ManageInput branch: unpaused actions,
    /// pause-panel shortcuts, or nothing when not listening. It is set to true only by PauseGame,
    /// and set back to false by Awake, SetupGame and Resume.
    /// </summary>
    private bool _gameIsPaused;

    /// <summary>
    /// Set when a shop is selected for editing and cleared only in OnGameControllerStopEditingShop,
    /// so it keeps its value after CancelAnyEditingElement until that callback runs.
    /// </summary>
    private ShopController _editingShop;
    /// <summary>
    /// Same lifecycle as _editingShop: set on selection and cleared only in
    /// OnGameControllerStopEditingInfluencer.
    /// </summary>
    private InfluencerController _editingInfluencer;
    /// <summary>
    /// ChangeNavigationMode compares the requested mode against this value and only writes a log
    /// line when they are equal.
    /// </summary>
    private GameControllersNavigationModeEnum _navigationMode;

    /// <summary>
    /// Index into Settings.TimeScaleDaySpeed. HandleInputPlay cycles it through 0, 1 and 2, and
    /// ResetDaySpeed sets it back to 0.
    /// </summary>
    private int _daySpeed;

    /// Cutscenes
    private CutsceneManager _cutsceneManager;

    /// Input
    /* Tracking */
    private Vector3 _lastInputFirstPosition;
    /// <summary>
    /// Finger ids paired with the tracked positions. When the touch reported in a frame has another
    /// id, its tracked position is reseeded from that touch, so a new finger does not cause a jump
    /// in pan or zoom.
    /// </summary>
    private int _lastInputFirstFingerId;
    private Vector3 _lastInputSecondPosition;
    private int _lastInputSecondFingerId;
    /// <summary>
    /// Position of the last pointer release, compared with the next release for double-click
    /// detection. It is not updated when a double click returns early.
    /// </summary>
    private Vector3 _lastInputUpPosition;
    /// <summary>
    /// Pan and zoom exclude each other: entering one clears the other flag. While panning is set, a
    /// release ends the pan instead of counting as a click.
    /// </summary>
    private bool _wasCameraPanningLastFrame;
    private bool _wasCameraZoomingLastFrame;
    /// <summary>
    /// Unscaled time of the last empty-area click that did not itself complete a double click; it
    /// starts at 0.
    /// </summary>
    private float _lastClickTime;

    /// <summary>
    /// Last result of GameController.AttemptPanCamera. While it is true, the end of a drag and each
    /// joystick pan frame ask the GameController to bring the camera back inside its bounds.
    /// </summary>
    private bool _isPanningOutOfBounds;
    #endregion

    #region IBEHAVIOURS_LIFECYCLE_METHODS
    /// <summary>
    /// Resets the flags, fetches sibling components, picks the map animated sequence and subscribes
    /// to every canvas and navigation event before Start. Input stays off until OnGameStart or a
    /// delayed restart turns it on.
    /// </summary>
    private void Awake()
    {
        _gameIsPaused = false;
        _listenToUserInput = false;

        _gameController = GetComponent<GameController>();

        _cutsceneManager = GetComponent<CutsceneManager>();

        // Requests the None mode, which disables every input map and clears the EventSystem
        // selection. If _navigationMode already equals None, the call only logs.
        ChangeNavigationMode(GameControllersNavigationModeEnum.None);

        if (_tutorialPanel != null)
        {
            _tutorialController = _tutorialPanel.GetComponent<ITutorialController>();
        }

        // With CalendarSpecialEvent at Halloween and the Halloween object set, its controller is
        // used. For any other event, or when that object lacks the component, the second check
        // falls back to the default object.
        var calendarSpecialEvent = ScriptableObjectsManager.MapEntryConfigLibrary.CalendarSpecialEvent;
        if (calendarSpecialEvent == CalendarSpecialEventTypeEnum.Halloween && _halloweenMapAnimatedSequence != null)
        {
            _mapAnimatedSequenceController = _halloweenMapAnimatedSequence.GetComponent<IMapAnimatedSequenceController>();
        }
        if (_mapAnimatedSequenceController == null && _defaultMapAnimatedSequence != null)
        {
            _mapAnimatedSequenceController = _defaultMapAnimatedSequence.GetComponent<IMapAnimatedSequenceController>();
        }

        // Each handler added here is removed in OnDestroy in the same order. Any new subscription
        // needs its matching removal there, or the canvas keeps pointing at this destroyed
        // component.
        _mapUICanvasController.OnBackButtonClickEvent += _mapUICanvasController_OnBackButtonClick;
        _mapUICanvasController.OnBackPanelQuitEvent += _mapUICanvasController_OnBackPanelQuitEvent;
        _mapUICanvasController.OnBackPanelResumeEvent += _mapUICanvasController_OnBackPanelResumeEvent;
        _mapUICanvasController.OnBackPanelRestartDayEvent += _mapUICanvasController_OnBackPanelRestartDayEvent;
        _mapUICanvasController.OnObjectiveDetailButtonClickEvent += _mapUICanvasController_OnObjectiveDetailButtonClickEvent;
        _mapUICanvasController.OnPlayButtonClickEvent += _mapUICanvasController_OnPlayButtonClickEvent;
        _mapUICanvasController.OnManualButtonClickEvent += _mapUICanvasController_OnManualButtonClickEvent;
        _mapUICanvasController.OnManualPanelResumeEvent += _mapUICanvasController_OnManualPanelResumeEvent;
        _mapUICanvasController.OnDailySummaryCapsuleToggleButtonClickEvent += _mapUICanvasController_OnDailySummaryCapsuleToggleButtonClickEvent;
        _mapUICanvasController.OnPauseMenuButtonDeselectEvent += _mapUICanvasController_OnPauseMenuButtonDeselectEvent;
        _mapUICanvasController.InGameNavigationController.OnDeselectEvent += InGameNavigationController_OnDeselectEvent;
        _mapUICanvasController.InGameNavigationController.OnElementSubmitEvent += InGameNavigationController_OnElementSubmitEvent;
        _mapUICanvasController.InGameNavigationController.OnBrowserElementSubmitEvent += InGameNavigationController_OnBrowserElementSubmitEvent;

        _mapUICanvasController.MoveIntoSafeArea();
    }

    /// <summary>
    /// Mirrors the Awake subscriptions one for one.
    /// </summary>
    private void OnDestroy()
    {
        _mapUICanvasController.OnBackButtonClickEvent -= _mapUICanvasController_OnBackButtonClick;
        _mapUICanvasController.OnBackPanelQuitEvent -= _mapUICanvasController_OnBackPanelQuitEvent;
        _mapUICanvasController.OnBackPanelResumeEvent -= _mapUICanvasController_OnBackPanelResumeEvent;
        _mapUICanvasController.OnBackPanelRestartDayEvent -= _mapUICanvasController_OnBackPanelRestartDayEvent;
        _mapUICanvasController.OnObjectiveDetailButtonClickEvent -= _mapUICanvasController_OnObjectiveDetailButtonClickEvent;
        _mapUICanvasController.OnPlayButtonClickEvent -= _mapUICanvasController_OnPlayButtonClickEvent;
        _mapUICanvasController.OnManualButtonClickEvent -= _mapUICanvasController_OnManualButtonClickEvent;
        _mapUICanvasController.OnManualPanelResumeEvent -= _mapUICanvasController_OnManualPanelResumeEvent;
        _mapUICanvasController.OnDailySummaryCapsuleToggleButtonClickEvent -= _mapUICanvasController_OnDailySummaryCapsuleToggleButtonClickEvent;
        _mapUICanvasController.OnPauseMenuButtonDeselectEvent -= _mapUICanvasController_OnPauseMenuButtonDeselectEvent;
        _mapUICanvasController.InGameNavigationController.OnDeselectEvent -= InGameNavigationController_OnDeselectEvent;
        _mapUICanvasController.InGameNavigationController.OnElementSubmitEvent -= InGameNavigationController_OnElementSubmitEvent;
        _mapUICanvasController.InGameNavigationController.OnBrowserElementSubmitEvent -= InGameNavigationController_OnBrowserElementSubmitEvent;
    }

    /// <summary>
    /// Unity runs this Start as a coroutine. It passes this object's scene to
    /// ApplicationHelper.SetActiveScene and then waits for GameController.InitGame to finish.
    /// </summary>
    private IEnumerator Start()
    {
        ApplicationHelper.SetActiveScene(gameObject.scene);

        // animate here to have zoom out automatically at the start of the game
        yield return StartCoroutine(_gameController.InitGame());
    }

    /// <summary>
    /// Configure the interface for the specified game configuration
    /// </summary>
    public void SetupGame(long currentMoney, long currentTotalMoney, int currentNbFreeShop, long totalMoneyGoal, int currentDayNumber, int totalDays, string mapTitle)
    {
        // Every setup starts at day speed 0 and unpaused, whatever the previous run left behind.
        ResetDaySpeed();
        _gameIsPaused = false;

        // The back and manual buttons show when there is no tutorial controller, when
        // UserDataManager.IsEntryFirstMilestonedMapCompleted(0) returns true, or once the tutorial
        // reports a bought shop. Otherwise both stay hidden.
        bool showBackButton = _tutorialController == null || UserDataManager.IsEntryFirstMilestonedMapCompleted(0) || _tutorialController.HasBoughtAShop;
        _mapUICanvasController.BackButton.SetActive(showBackButton);
        _mapUICanvasController.ManualButton.SetActive(showBackButton);

        _mapUICanvasController.WelcomePanelUIController.Setup(mapTitle);
        _mapUICanvasController.DailySummaryCapsuleUIController.ResetAndHide();
        _mapUICanvasController.DailyInfluencerSummaryPanelUIController.ResetAndHide();
        // The money panel's last argument is true from day 2 on, or on any day when a tutorial
        // controller exists.
        _mapUICanvasController.MoneyPanelUIController.Setup(currentMoney, currentTotalMoney, currentDayNumber > 1 || _tutorialController != null);
        // Completion is currentTotalMoney divided by totalMoneyGoal as a float: 500 of 2000 gives
        // 0.25. A goal of 0 or less skips the division and passes 1.
        _mapUICanvasController.CompletionPanelUIController.Setup(currentDayNumber, totalDays, totalMoneyGoal, totalMoneyGoal > 0 ? (float)(currentTotalMoney) / totalMoneyGoal : 1f);
        // The free-shop hint is used only on day 1, and only when the panel reports that it should
        // be displayed.
        bool displayFreeShopTutorial = _mapUICanvasController.FreeShopPanelUIController.ShouldDisplayFreeShopTutorial && currentDayNumber == 1;
        _mapUICanvasController.FreeShopPanelUIController.Setup(currentNbFreeShop, displayFreeShopTutorial);

        // Only day 1 plays the intro sequence: welcome, objective detail, the tutorial intro when
        // a controller exists, and the free-shop message when displayFreeShopTutorial is set. Each
        // call gets its own timing values.
        if (currentDayNumber == 1)
        {
            _mapUICanvasController.WelcomePanelUIController.AnimateDisplayWelcome(0.4f);
            _mapUICanvasController.CompletionPanelUIController.AnimateDisplayObjectiveDetail(2.2f, 2.4f);
            if (_tutorialController != null)
            {
                _tutorialController.AnimateDisplayIntroTutorial(3.2f);
            }

            if (displayFreeShopTutorial)
            {
                _mapUICanvasController.MessagePanelUIController.AnimateDisplayMessage(I2.Loc.ScriptLocalization.tuto.grant_free_shop, 0.01f, 3.6f, 3.8f);
            }
        }
    }

    /// <summary>
    /// Polls input every frame; all gating happens inside ManageInput.
    /// </summary>
    private void Update()
    {
        ManageInput();
    }

    #endregion

    /// <summary>
    /// At most one pointer or button branch runs per frame, in this priority order: press, single
    /// drag, two-finger pinch, release, two-finger lift, then mapped buttons. The scroll wheel and
    /// joystick are read after that in every unpaused listening frame. When paused, only three
    /// pause shortcuts are read, and when not listening nothing is.
    /// </summary>
    private void ManageInput()
    {
        if (!_gameIsPaused && _listenToUserInput)
        {
            // A pending awaiting action takes the whole frame: if the GameController performs one,
            // no other input is handled until the next frame.
            if (_gameController.TryPerformAwaitingAction())
            {
                return;
            }

            // Handle input (for MOUSE and SINGLE TOUCH SYSTEMS)
            if (Input.GetMouseButtonDown(0))
            {
                // On press, the start point is recorded. With touches present, the first touch and
                // any second touch are tracked with their finger ids; otherwise the mouse position
                // is used.
                Vector3 position;
                if (Input.touchCount > 0)
                {
                    var firstTouch = Input.GetTouch(0);
                    position = firstTouch.position;
                    _lastInputFirstFingerId = firstTouch.fingerId;
                    if (Input.touchCount > 1)
                    {
                        var secondTouch = Input.GetTouch(1);
                        _lastInputSecondPosition = secondTouch.position;
                        _lastInputSecondFingerId = secondTouch.fingerId;
                    }
                }
                else
                {
                    position = Input.mousePosition;
                }
                _lastInputFirstPosition = position;
            }
            else if ((Input.GetMouseButton(0) && Input.touchCount == 0) || (Input.touchCount == 1 && Input.GetTouch(0).phase == TouchPhase.Moved))
            {
                // This branch covers a drag with the mouse held and no touches, or a single touch
                // that moved this frame.
                Vector3 position;
                if (Input.touchCount == 1)
                {
                    var touch = Input.GetTouch(0);
                    // A different finger than the tracked one restarts tracking at its current
                    // point, so no offset is produced from the old finger's position.
                    if (touch.fingerId != _lastInputFirstFingerId)
                    {
                        _lastInputFirstPosition = touch.position;
                        _lastInputFirstFingerId = touch.fingerId;
                    }
                    position = touch.position;
                }
                else
                {
                    position = Input.mousePosition;
                }
                // Until panning starts, distance is measured from the press point. Once it passes
                // MinDistanceForPanning, the origin moves to the current point and panning is
                // armed, but the camera does not move on that frame. Example with a threshold of
                // 10: press at (100,100), drag to (108,100) does nothing, and a drag to (115,100)
                // arms panning.
                if (!_wasCameraPanningLastFrame)
                {
                    var distance = Vector3.Distance(position, _lastInputFirstPosition);
                    if (distance > ScriptableObjectsManager.Settings.MinDistanceForPanning)
                    {
                        _wasCameraZoomingLastFrame = false;
                        _wasCameraPanningLastFrame = true;
                        _lastInputFirstPosition = position;
                    }
                }
                else
                {
                    // The offset is previous minus current, so it points against the pointer
                    // motion: moving from (100,100) to (130,100) sends (-30,0,0) with
                    // CameraPanSpeed. The new point then becomes the origin for the next frame.
                    HandlePanCamera(_lastInputFirstPosition - position, ScriptableObjectsManager.Settings.CameraPanSpeed);
                    _lastInputFirstPosition = position;
                }
            }
            else if (Input.touchCount == 2 && (Input.GetTouch(0).phase == TouchPhase.Moved || Input.GetTouch(1).phase == TouchPhase.Moved))
            {
                // Two touches with at least one moving. Each finger's tracked point is reseeded
                // when its id changed since it was stored.
                var firstTouch = Input.GetTouch(0);
                Vector3 firstPosition;
                if (firstTouch.fingerId != _lastInputFirstFingerId)
                {
                    _lastInputFirstPosition = firstTouch.position;
                    _lastInputFirstFingerId = firstTouch.fingerId;
                }
                firstPosition = firstTouch.position;
                var secondTouch = Input.GetTouch(1);
                Vector3 secondPosition;
                if (secondTouch.fingerId != _lastInputSecondFingerId)
                {
                    _lastInputSecondPosition = secondTouch.position;
                    _lastInputSecondFingerId = secondTouch.fingerId;
                }
                secondPosition = secondTouch.position;
                
                // zoomDelta is the current finger spacing minus the spacing at the tracked points:
                // 200 before and 230 now gives +30 (spreading), and 170 now gives -30.
                var distance = Vector2.Distance(firstPosition, secondPosition);
                var previousDistance = Vector2.Distance(_lastInputFirstPosition, _lastInputSecondPosition);
                var zoomDelta = distance - previousDistance;
                // Unlike panning, the frame that crosses MinDistanceForZooming already applies the
                // zoom. Before that, the tracked points are kept, so the delta is measured from
                // where the gesture started until it passes the threshold.
                if (!_wasCameraZoomingLastFrame)
                {
                    if (Mathf.Abs(zoomDelta) > ScriptableObjectsManager.Settings.MinDistanceForZooming)
                    {
                        _wasCameraPanningLastFrame = false;
                        _wasCameraZoomingLastFrame = true;
                        HandleZoomCamera(zoomDelta, ScriptableObjectsManager.Settings.CameraZoomSpeedTouch);
                        _lastInputFirstPosition = firstPosition;
                        _lastInputSecondPosition = secondPosition;
                    }
                }
                else
                {
                    HandleZoomCamera(zoomDelta, ScriptableObjectsManager.Settings.CameraZoomSpeedTouch);
                    _lastInputFirstPosition = firstPosition;
                    _lastInputSecondPosition = secondPosition;
                }
            }
            else if (Input.GetMouseButtonUp(0) || (Input.touchCount == 1 && Input.GetTouch(0).phase == TouchPhase.Ended))
            {
                // Release of the mouse or of a lone touch. The position comes from the touch if
                // one is still reported, otherwise from the mouse.
                Vector3 position;
                if (Input.touchCount > 0)
                {
                    var firstTouch = Input.GetTouch(0);
                    position = firstTouch.position;
                }
                else
                {
                    position = Input.mousePosition;
                }
                // A release that ends a pan never counts as a click. With touches, the pan flag
                // clears only when the released finger is the tracked one, and a camera left out
                // of bounds is pulled back at this point.
                if (_wasCameraPanningLastFrame)
                {
                    if (Input.touchCount > 0)
                    {
                        if (Input.GetTouch(0).fingerId == _lastInputFirstFingerId)
                        {
                            _wasCameraPanningLastFrame = false;
                        }
                    }
                    else
                    {
                        _wasCameraPanningLastFrame = false;
                    }
                    if (_isPanningOutOfBounds)
                    {
                        _gameController.RepanCameraInsideBounds();
                    }
                }
                else
                {
                    // Handle In-Game UI collider hits
                    var hit2DInGameUI = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(position), Vector2.zero, 0, LayerMask.GetMask(new string[] { "InGameUI" }));
                    // Clicks are tested against the InGameUI layer first, then Default, then the
                    // map-animated layer; a hit on an earlier layer stops the search. The zero
                    // direction and zero distance make each raycast a point test at the clicked
                    // world position.
                    if (hit2DInGameUI && hit2DInGameUI.collider != null)
                    {
                        HandleColliderHitInput(hit2DInGameUI.collider);
                    }
                    else
                    {
                        // Handle In-Game colliders hits
                        var hit2DInGame = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(position), Vector2.zero, 0, LayerMask.GetMask(new string[] { "Default" }));
                        if (hit2DInGame && hit2DInGame.collider != null)
                        {
                            HandleColliderHitInput(hit2DInGame.collider);
                        }
                        else
                        {
                            // Handle Map Special colliders hits
                            if (_mapAnimatedSequenceController != null)
                            {
                                // The layer name is built from the enum value's name, so
                                // map-animated colliders must sit on a layer named MapAnimated_
                                // followed by the current CalendarSpecialEvent.
                                var mapSpecialLayer = string.Format("MapAnimated_{0}", ScriptableObjectsManager.MapEntryConfigLibrary.CalendarSpecialEvent.ToString());
                                var hit2DMapSpecial = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(position), Vector2.zero, 0, LayerMask.GetMask(new string[] { mapSpecialLayer }));
                                // A special-layer hit starts the sequence but does not end
                                // handling: the same click still counts toward a double click and
                                // still cancels editing below.
                                if (hit2DMapSpecial && hit2DMapSpecial.collider != null)
                                {
                                    HandleMapSpecialColliderHitInput(hit2DMapSpecial.collider);
                                }
                            }

                            // A double click needs both releases within
                            // MaxDistanceBetweenClicksForDoubleClick and
                            // MaxDurationBetweenClicksForDoubleClick, and unscaled time past that
                            // same duration so the initial _lastClickTime of 0 cannot match.
                            // Example with 0.3: releases at 5.00 and 5.20 reset the camera. The
                            // return then skips cancelling edits and leaves _lastClickTime and
                            // _lastInputUpPosition at the first click.
                            if (ScriptableObjectsManager.Settings.DoubleClickToResetCamera)
                            {
                                // Double click
                                if (Vector3.Distance(position, _lastInputUpPosition) < ScriptableObjectsManager.Settings.MaxDistanceBetweenClicksForDoubleClick &&
                                    Time.unscaledTime - _lastClickTime < ScriptableObjectsManager.Settings.MaxDurationBetweenClicksForDoubleClick &&
                                    Time.unscaledTime > ScriptableObjectsManager.Settings.MaxDurationBetweenClicksForDoubleClick) // prevent a double click at the beginning
                                {
                                    HandleResetCamera();
                                    return;
                                }
                                _lastClickTime = Time.unscaledTime;
                            }

                            // Handled empty area
                            CancelAnyEditingElement();
                            // An empty-area click stops any editing and returns navigation to
                            // Default; if the mode is already Default, this only logs.
                            ChangeNavigationMode(GameControllersNavigationModeEnum.Default);
                        }
                    }
                }
                // Stored after every release except a double-click reset, for the next distance
                // check.
                _lastInputUpPosition = position;
            }
            else if (Input.touchCount == 2 && (Input.GetTouch(0).phase == TouchPhase.Ended || Input.GetTouch(1).phase == TouchPhase.Ended))
            {
                // Lifting one of two fingers ends a pinch. The finger still down becomes the
                // tracked first touch, and with both gesture flags cleared, moving it goes through
                // the pan threshold from its current point.
                if (_wasCameraZoomingLastFrame)
                {
                    _wasCameraZoomingLastFrame = false;
                    _wasCameraPanningLastFrame = false;
                    var remainingTouch = Input.GetTouch(0).phase == TouchPhase.Ended ? Input.GetTouch(1) : Input.GetTouch(0);
                    _lastInputFirstPosition = remainingTouch.position;
                    _lastInputFirstFingerId = remainingTouch.fingerId;
                }
            }
            else
            {
                // Handle keyboard input
                if (InputControlsHelper.GetButtonDown(InputControlsHelper.Action.Play))
                {
                    // Mapped buttons are read only in frames where no pointer branch above
                    // matched, and at most one of these actions runs per frame, in this order.
                    HandleInputPlay();
                }
                else if (InputControlsHelper.GetButtonDown(InputControlsHelper.Action.DisplayObjective))
                {
                    HandleInputDisplayObjective();
                }
                else if (InputControlsHelper.GetButtonDown(InputControlsHelper.Action.SelectPause))
                {
                    HandleInputSelectPause();
                }else if (InputControlsHelper.GetButtonDown(InputControlsHelper.Action.DeselectPause))
                {
                    HandleInputSelectPause(false);
                }else if (InputControlsHelper.GetButtonDown(InputControlsHelper.Action.SelectLocation))
                {
                    HandleInputSelectLocation();
                }else if (InputControlsHelper.GetButtonDown(InputControlsHelper.Action.SelectionCancel))
                {
                    // Cancel first leaves editing; only when nothing is being edited does it leave
                    // location selection for Default.
                    if (IsEditingElement)
                    {
                        CancelAnyEditingElement();
                    }
                    else
                    {
                        HandleInputSelectLocation(false);
                    }
                }
                else if (InputControlsHelper.GetButtonDown(InputControlsHelper.Action.NextCapsuleItem))
                {
                    HandleInputCycleSummaryCapsuleButtons();
                }
                else if (InputControlsHelper.GetButtonDown(InputControlsHelper.Action.PreviousCapsuleItem))
                {
                    HandleInputCycleSummaryCapsuleButtons(false);
                }
            }

            // Read in every unpaused listening frame regardless of the branch above, and passed on
            // even when the wheel is still and the axis is 0.
            var axis = Input.GetAxis("Mouse ScrollWheel");
            HandleZoomCamera(axis, ScriptableObjectsManager.Settings.CameraZoomSpeedMouse);

            // Handle joystick input
            if (InputControlsHelper.HasJoystickConnected())
            {
                // Pan camera
                var inputXPan = InputControlsHelper.GetAxis(InputControlsHelper.Action.PanHorizontal);
                var inputYPan = InputControlsHelper.GetAxis(InputControlsHelper.Action.PanVertical);
                // Both stick axes are negated, matching the drag offset, which also runs against
                // the direction of motion.
                var dir = new Vector3(-inputXPan, -inputYPan);
                var magnitude = dir.magnitude;
                if (magnitude > 0)
                {
                    HandlePanCamera(dir, ScriptableObjectsManager.Settings.CameraPanSpeedJoystick);
                    // Unlike a drag, which corrects only on release, joystick panning is pulled
                    // back inside the bounds on every frame it leaves them.
                    if (_isPanningOutOfBounds)
                    {
                        _gameController.RepanCameraInsideBounds();
                    }
                }

                // Zoom
                var inputZoomPos = InputControlsHelper.GetAxis(InputControlsHelper.Action.ZoomIn);
                var inputZoomNeg = InputControlsHelper.GetAxis(InputControlsHelper.Action.ZoomOut);
                // The zoom-in and zoom-out axes cancel out: 1 and 0.4 give +0.6, and both fully
                // pressed give 0. The difference is passed on even when it is 0.
                var diff = inputZoomPos - inputZoomNeg;
                HandleZoomCamera(diff, ScriptableObjectsManager.Settings.CameraZoomSpeedJoystick);

                if (InputControlsHelper.GetButtonDown(InputControlsHelper.Action.ResetCamera))
                {
                    HandleResetCamera();
                    return;
                }
            }
        }
        else if (_gameIsPaused && _listenToUserInput)
        {
            // While paused, only three shortcuts work: resume closes the back panel, quit leaves
            // for the menu, and the manual action closes the manual panel and resumes.
            if (InputControlsHelper.GetButtonDown(InputControlsHelper.Action.PauseCancel))
            {
                HandleInputHideBackPanelAndResume();
            }
            else if (InputControlsHelper.GetButtonDown(InputControlsHelper.Action.PauseQuit))
            {
                HandleInputQuit();
            }
            else if (InputControlsHelper.GetButtonDown(InputControlsHelper.Action.PauseManual))
            {
                HandleInputHideManualPanelAndResume();
            }
        }
    }

    #region IBEHAVIOURS_PRIVATE_METHODS
    /// <summary>
    /// Forwards the offset and the speed for the current input device to the GameController.
    /// </summary>
    private void HandleZoomCamera(float offset, float speed)
    {
        _gameController.AttemptZoomCamera(offset, speed);
    }

    /// <summary>
    /// Keeps the out-of-bounds result for the release and joystick checks in ManageInput.
    /// </summary>
    private void HandlePanCamera(Vector3 positionOffset, float speed)
    {
        _isPanningOutOfBounds = _gameController.AttemptPanCamera(positionOffset, speed);
    }

    private void HandleResetCamera()
    {
        _gameController.AttemptResetCamera();
    }

    /// <summary>
    /// Dispatches on the collider GameObject's name. The controller is looked up on the parent, or
    /// on the grandparent for emitters, and names not listed are ignored. Shop and influencer hits
    /// switch navigation to InGameElements without calling SelectDefaultElement.
    /// </summary>
    private void HandleColliderHitInput(Collider2D collider)
    {
        switch (collider.gameObject.name)
        {
            case "ShopInteractableArea":
                {
                    ChangeNavigationMode(GameControllersNavigationModeEnum.InGameElements, false);
                    HandleShopInput(collider.transform.parent.GetComponent<ShopController>());
                    break;
                }
            case "InfluencerInteractableArea":
                {
                    ChangeNavigationMode(GameControllersNavigationModeEnum.InGameElements, false);
                    HandleInfluencerInput(collider.transform.parent.GetComponent<InfluencerController>());
                    break;
                }
            case "EmitterInteractableArea":
                {
                    HandleWalkerEmitterInput(collider.transform.parent.parent.GetComponent<WalkerEmitterController>());
                    break;
                }
            case "BrowserItemInteractableArea":
                {
                    HandleBrowserItemInput(collider.transform.parent.GetComponent<IInGameBrowserItem>());
                    break;
                }
            case "BrowserActionInteractableArea":
                {
                    HandleBrowserActionInput(collider.transform.parent.GetComponent<IInGameBrowserActionButton>());
                    break;
                }
            case "LightInteractableArea":
                {
                    HandleSpecialArea_LightInput();
                    break;
                }
        }
    }

    /// <summary>
    /// Starts the chosen map animated sequence; the collider that was hit is not inspected.
    /// </summary>
    private void HandleMapSpecialColliderHitInput(Collider2D collider)
    {
        if (_mapAnimatedSequenceController != null)
        {
            _mapAnimatedSequenceController.StartAnimatedSequence();
        }
    }

    // tuto
    private void HandleShopInput(ShopController shopController)
    {
        // When a tutorial forbids shop editing, selection only plays the negative sound. Selecting
        // the shop already being edited does nothing. Another shop first stops current editing,
        // then becomes _editingShop before StartEditingShop is called with it.
        if(_tutorialController == null || _tutorialController.AllowShopEditing)
        {
            if (shopController != _editingShop)
            {
                CancelAnyEditingElement();
                _editingShop = shopController;
                _gameController.StartEditingShop(_editingShop);

                // init tuto
                if(_tutorialController != null && !_tutorialController.HasBoughtAShop)
                    _tutorialController.OnEditingShop();
            }
        }
        else
        {
            PersistenceManager.SoundManager.PlayNegativeSound();
        }
    }

    /// <summary>
    /// Same flow as shop selection, without any tutorial gate: selecting the same influencer again
    /// does nothing, and another one replaces the current edit.
    /// </summary>
    private void HandleInfluencerInput(InfluencerController influencerController)
    {
        if (influencerController != _editingInfluencer)
        {
            CancelAnyEditingElement();
            _editingInfluencer = influencerController;
            _gameController.StartEditingInfluencer(_editingInfluencer);
        }
    }

    /// <summary>
    /// Walker emitters are not held as an edited element; every hit or submit forwards straight to
    /// the GameController.
    /// </summary>
    private void HandleWalkerEmitterInput(WalkerEmitterController walkerEmitter)
    {
        _gameController.AttemptInputDisplayWalkerEmitterDetails(walkerEmitter);
    }

    /// <summary>
    /// Browser actions apply to whatever _editingShop or _editingInfluencer currently holds, not to
    /// anything carried by the button. Unknown action types are only logged.
    /// </summary>
    private void HandleBrowserActionInput(IInGameBrowserActionButton actionButton)
    {
        switch (actionButton.ActionType)
        {
            case InGameBrowserActionTypeEnum.BuyShop:
                _gameController.AttemptInputBuyShop(_editingShop);
                break;
            case InGameBrowserActionTypeEnum.UpgradeShop:
                _gameController.AttemptInputUpgradeShop(_editingShop);
                break;
            case InGameBrowserActionTypeEnum.ExchangeShop:
                _gameController.AttemptInputExchangeShop(_editingShop);
                break;
            case InGameBrowserActionTypeEnum.BuyInfluencer:
                _gameController.AttemptInputBuyInfluencer(_editingInfluencer);
                break;
            case InGameBrowserActionTypeEnum.DestroyInfluencer:
                _gameController.AttemptInputDestroyInfluencer(_editingInfluencer);
                break;
            case InGameBrowserActionTypeEnum.ExchangeInfluencer:
                _gameController.AttemptInputExchangeInfluencer(_editingInfluencer);
                break;
            default: DebugHelper.Log("INVALID ActionType for HandleBrowserActionInput : " + actionButton.ActionType.ToString()); break;
        }
    }

    /// <summary>
    /// A null item is ignored. The item's Index is passed together with the currently edited shop
    /// or influencer, chosen by the item's element type.
    /// </summary>
    private void HandleBrowserItemInput(IInGameBrowserItem item)
    {
        if (item != null)
        {
            switch (item.ElementType)
            {
                case InGameElementTypeEnum.Shop:
                    {
                        _gameController.AttemptInputBrowseShopItem(_editingShop, item.Index);
                        break;
                    }
                case InGameElementTypeEnum.Influencer:
                    {
                        _gameController.AttemptInputBrowseInfluencerItem(_editingInfluencer, item.Index);
                        break;
                    }
                default: DebugHelper.Log("INVALID IInGameBrowserItem.ElementType for HandleBrowserItemInput : " + item.ElementType.ToString()); break;
            }
        }
    }

    /// <summary>
    /// The light area responds only when there is no tutorial controller or the tutorial reports a
    /// bought shop. Its message key comes from the sentence library and is localized before
    /// display.
    /// </summary>
    private void HandleSpecialArea_LightInput()
    {
        if (_tutorialController == null || _tutorialController.HasBoughtAShop)
        {
            PersistenceManager.SoundManager.PlaySpecialInteractableAreaSound();

            var lightSentenceKey = ScriptableObjectsManager.SentenceLibrary.GetCurrentLightSentenceKey();
            var message = I2.Loc.LocalizationManager.GetTranslation(lightSentenceKey);
            _mapUICanvasController.FootNotePanelUIController.AnimateDisplayMessage(message, 0.01f, 0.2f, 5f);
        }
    }

    /// <summary>
    /// Selecting the pause menu ends any editing first; deselecting returns to Default without
    /// touching edits.
    /// </summary>
    private void HandleInputSelectPause(bool select = true)
    {
        if(select)
        {
            CancelAnyEditingElement();
            ChangeNavigationMode(GameControllersNavigationModeEnum.PauseMenu);
        }else{
            ChangeNavigationMode(GameControllersNavigationModeEnum.Default);
        }
    }

    /// <summary>
    /// Selecting a location enters InGameElements with its default element selected; deselecting
    /// returns to Default.
    /// </summary>
    private void HandleInputSelectLocation(bool select = true)
    {
        if (select)
        {
            ChangeNavigationMode(GameControllersNavigationModeEnum.InGameElements);
        }else{
            ChangeNavigationMode(GameControllersNavigationModeEnum.Default);
        }
    }

    /// <summary>
    /// Does nothing while the capsule is hidden. It steps the selected toggle by one and wraps at
    /// the smallest and largest underlying values of CapsuleToggleType: with values 0 to 2, going
    /// right from 2 gives 0, and going left from 0 gives 2.
    /// </summary>
    private void HandleInputCycleSummaryCapsuleButtons(bool goRight = true)
    {
        if (_mapUICanvasController.DailySummaryCapsuleUIController.IsDisplaying)
        {
            int nextIndex = (int)_mapUICanvasController.DailySummaryCapsuleUIController.SelectedToggleType;
            nextIndex = nextIndex + (goRight ? 1 : -1);
            if (nextIndex > Enum.GetValues(typeof(CapsuleToggleType)).Cast<int>().Max())
            {
                nextIndex = Enum.GetValues(typeof(CapsuleToggleType)).Cast<int>().Min();
            }
            else if (nextIndex < Enum.GetValues(typeof(CapsuleToggleType)).Cast<int>().Min())
            {
                nextIndex = Enum.GetValues(typeof(CapsuleToggleType)).Cast<int>().Max();
            }
            _mapUICanvasController.OnDailySummaryCapsuleToggleButtonClick(nextIndex);
        }
    }

    #endregion

    #region Navigation
    /// <summary>
    /// Builds the navigation lists once the GameController's placeholders exist. Shops and
    /// influencers form one list and walker emitters a second one, and both go to the in-game
    /// navigation controller.
    /// </summary>
    public void OnGameControllerPlaceHoldersInstantiated()
    {
        // Input navigation
        var selectables = new List<IInGameElementSelectable>();
        selectables.AddRange(_gameController.ShopPlaceHolders.Select(e => e.Shop));
        selectables.AddRange(_gameController.InfluencerPlaceHolders.Select(e => e.Influencer));

       var navigableEmitters = new List<IInGameElementSelectable>();
       navigableEmitters.AddRange(_gameController.WalkerEmitters);

        _mapUICanvasController.InGameNavigationController.InitializeSelectables(
           selectables,
           navigableEmitters
       );
    }
    
    /// <summary>
    /// Makes the map interactive: Default navigation, then input listening on.
    /// </summary>
    public void OnGameStart()
    {
        ChangeNavigationMode(GameControllersNavigationModeEnum.Default);
        StartListeningToUserInput();
    }

    /// <summary>
    /// Passes the newly edited shop to the navigation controller so that focus follows it.
    /// </summary>
    public void OnGameControllerStartEditingShop(IInGameElementSelectable selectableElement)
    {
        _mapUICanvasController.InGameNavigationController.OnStartEditingElement(selectableElement);
    }

    /// <summary>
    /// The tutorial hears about the purchase before the sound plays; without a tutorial controller,
    /// only the sound plays.
    /// </summary>
    public void OnGameControllerBuyShop()
    {
        if (_tutorialController != null)
        {
            _tutorialController.OnBuyShop();
        }
        PersistenceManager.SoundManager.PlayBuyShopSound();
    }

    /// <summary>
    /// One of two places that reset an edited element. The shop field becomes null here, so
    /// IsEditingElement turns false only after this and the influencer callback have run.
    /// </summary>
    public void OnGameControllerStopEditingShop()
    {
        _mapUICanvasController.InGameNavigationController.OnStopEditingElement();
        _editingShop = null;
    }

    /// <summary>
    /// Passes the newly edited influencer to the navigation controller, as for shops.
    /// </summary>
    public void OnGameControllerStartEditingInfluencer(IInGameElementSelectable selectableElement)
    {
        _mapUICanvasController.InGameNavigationController.OnStartEditingElement(selectableElement);
    }

    public void OnGameControllerBuyInfluencer()
    {
        PersistenceManager.SoundManager.PlayBuyShopSound();
    }

    /// <summary>
    /// Clears _editingInfluencer, the influencer counterpart of OnGameControllerStopEditingShop.
    /// </summary>
    public void OnGameControllerStopEditingInfluencer()
    {
        _mapUICanvasController.InGameNavigationController.OnStopEditingElement();
        _editingInfluencer = null;
    }

    public void OnGameControllerBrowseItem()
    {
        _mapUICanvasController.InGameNavigationController.OnBrowsingBrowserItem();
    }
    #endregion;

    #region Start/End Day System
    /// <summary>
    /// Hides the daily summaries, tells the completion panel and navigation that a day is running,
    /// and notifies the tutorial when there is one.
    /// </summary>
    public void OnGameControllerStartingDay()
    {
        _mapUICanvasController.DailySummaryCapsuleUIController.AnimateHide(0.3f);
        _mapUICanvasController.DailyInfluencerSummaryPanelUIController.AnimateHide(0.3f);
        _mapUICanvasController.CompletionPanelUIController.OnDayStarting();

        _mapUICanvasController.InGameNavigationController.SetAtDay(true);

        if (_tutorialController != null)
        {
            _tutorialController.OnStartingDay();
        }
    }
    /// <summary>
    /// Day end: input goes off, speed drops to 0, and the summary animations start without being
    /// awaited. Input returns after one second of real time.
    /// </summary>
    public void OnGameControllerEndingDay(
        int dayIndex,
        long currentTotalMoney,
        int dailyTotalAmountCharged,
        long previousBestTotalMoney,
        int dailyLoanProfit)
    {
        StopListeningToUserInput();

        ResetDaySpeed();

        _mapUICanvasController.InGameNavigationController.SetAtDay(false);
        _mapUICanvasController.CompletionPanelUIController.OnDayEnding(true);

        StartCoroutine(_mapUICanvasController.DailySummaryCapsuleUIController.DoAnimateDisplay(
            currentTotalMoney
            , dailyTotalAmountCharged
            , previousBestTotalMoney
            ));
        _mapUICanvasController.DailyInfluencerSummaryPanelUIController.AnimateDisplay(
            dailyLoanProfit
            );

        // tuto1 : update total money for next displays
        if (dayIndex == 0)
        {
            // Only after the first day, index 0, is the total animated into the money panel.
            _mapUICanvasController.DailySummaryCapsuleUIController.AnimateMoveTotalMoneyToMoneyPanel(currentTotalMoney, 1.8f);
            _mapUICanvasController.MoneyPanelUIController.AnimateDisplayCurrentTotalMoney(2.5f, 0.2f);
        }

        // The summary opens on the revenue view.
        _gameController.AttemptInputDisplayShopDailyData(CapsuleToggleType.Revenue); 

        if (_tutorialController != null)
        {
            _tutorialController.OnEndingDay();
        }

        // WaitForSecondsRealtime keeps this delay fixed at one second whatever Time.timeScale
        // holds.
        StartCoroutine(DoDelayStartListeningToUserInput(1f));
    }
    #endregion;
    
    public void OnGameControllerUpdateTotalMoneyAmount( long currentMoney, long currentTotalMoney, float goalPercent)
    {
        _mapUICanvasController.MoneyPanelUIController.UpdateTotalMoney(currentMoney, currentTotalMoney);
        _mapUICanvasController.CompletionPanelUIController.UpdateCompletion(goalPercent);
    }

    public void OnGameControllerUpdateCurrentMoneyAmount(long currentMoney)
    {
        _mapUICanvasController.MoneyPanelUIController.UpdateCurrentMoney(currentMoney);
    }

    public void OnGameControllerUpdateCurrentFreeShopAmount(int currentNbFreeShop)
    {
        _mapUICanvasController.FreeShopPanelUIController.UpdateCurrentNbFreeShop(currentNbFreeShop);
    }

    #region End of Game
    /// <summary>
    /// Pauses and waits for the lost animation, then shows the back panel with false. Input returns
    /// after 0.4 s of real time while _gameIsPaused stays true, so only the pause shortcuts and the
    /// panel events apply afterwards.
    /// </summary>
    public IEnumerator DoOnGameControllerEndOfGameLost(
        long previousMaxTotalMoney,
        long currentTotalMoney,
        long totalMoneyGoal
    )
    {
        PauseGame();

        if (_tutorialController != null)
        {
            _tutorialController.OnEndingGame();
        }

        // fade ambience music
        StartCoroutine(PersistenceManager.SoundManager.DoMuteAmbientGroup());

        ResetDaySpeed();

        _mapUICanvasController.InGameNavigationController.SetAtDay(false);
        _mapUICanvasController.CompletionPanelUIController.OnDayEnding(false);

        var losingSentence = ScriptableObjectsManager.SentenceLibrary.GetCurrentLosingSentence();
        yield return StartCoroutine(_mapUICanvasController.LostAnimationPanelUIController.DoAnimateShow(
            _cutsceneManager,
            losingSentence,
            previousMaxTotalMoney,
            currentTotalMoney,
            totalMoneyGoal
        ));
        _mapUICanvasController.LostAnimationPanelUIController.HidePanel();
        _mapUICanvasController.BackPanelUIController.DisplayPanel(false);
        StartCoroutine(DoDelayStartListeningToUserInput(0.4f));
    }

    /// <summary>
    /// Runs when the money goal is reached: pauses, waits for the won animation with a sentence
    /// chosen by chain type, then acts on the player's choice. Unlike the two end-of-game methods,
    /// it does not mute the ambience separately; PauseGame already does that.
    /// </summary>
    public IEnumerator DoOnGameControllerMoneyGoalIsReached( MapChainingEnum chainType, MapConfigSO nextMapConfig = null)
    {
        PauseGame();

        if (_tutorialController != null)
        {
            _tutorialController.OnEndingGame();
        }

        WinningSentenceSO winningSentence = null;
        WinContinuingSentenceSO winContinuingSentenceSO = null;
        // A Normal chain gets a winning sentence, the tutorial one on the map entry with ID
        // TUTO01. Every other chain type gets a continuing sentence, and the other sentence stays
        // null.
        if (_gameController.MapEntryConfig.ID == "TUTO01" && chainType == MapChainingEnum.Normal)
        {
            winningSentence = ScriptableObjectsManager.SentenceLibrary.TutorialWinningSentence;
        }
        else if (chainType == MapChainingEnum.Normal)
        {
            winningSentence = ScriptableObjectsManager.SentenceLibrary.GetCurrentWinningSentence();
        }
        else
        {
            winContinuingSentenceSO = ScriptableObjectsManager.SentenceLibrary.GetCurrentWinContinuingSentence();
        }

        // Without a next map config, the days goal is passed as -1 and the money goal as 0.
        yield return StartCoroutine(_mapUICanvasController.WonAnimationPanelUIController.DoAnimateShowAtMoneyGoalReached(
            _cutsceneManager,
            winningSentence,
            _gameController.MapConfig.Continuable,
            _gameController.MapConfig.HasLeaderboard,
            chainType,
            winContinuingSentenceSO,
            nextMapConfig?.TotalDaysGoal ?? -1,
            nextMapConfig?.TotalMoneyGoal ?? 0,
            _gameController.MapConfig.ForceToAccept
            ));

        switch (_mapUICanvasController.WonAnimationPanelUIController.PlayerChoice)
        {
            case WonAnimationPanelUIController.WonPanelPlayerChoiceEnum.Accept:
                {
                    // Chaining into the next milestone stays in this scene. Music switches to the
                    // map's override, or else the entry's music, the GameController moves to
                    // nextMapConfig, and the panels and completion bar are refreshed before
                    // Resume. This path reads nextMapConfig's goals, so the caller must supply it
                    // here.
                    if (chainType == MapChainingEnum.Continue)
                    {
                        _mapUICanvasController.WonAnimationPanelUIController.HidePanel();

                        PersistenceManager.SoundManager.CrossfadeMusicTo(_gameController.MapConfig.OverrideMusic != null ? _gameController.MapConfig.OverrideMusic : _gameController.MapEntryConfig.Music, 1f);

                        float continueLineBreakPoint = _gameController.AttemptInputChainToNextMilestone(nextMapConfig);

                        _mapUICanvasController.BackPanelUIController.RefreshMapConfig();
                        _mapUICanvasController.ManualPanelUIController.RefreshMapConfig();

                        ResetDaySpeed();
                        _mapUICanvasController.CompletionPanelUIController.AnimateSetupForNextMilestone(nextMapConfig.TotalDaysGoal, nextMapConfig.TotalMoneyGoal, continueLineBreakPoint);
                        yield return StartCoroutine(Resume());
                    }
                    else
                    {
                        // Any other accepted chain records the next map and loads its scene.
                        TransitionToNextChallenge(nextMapConfig);
                        yield return null;
                    }

                    break;
                }
            case WonAnimationPanelUIController.WonPanelPlayerChoiceEnum.Continue:
                {
                    // Continue keeps playing the current milestone past the goal. Day speed is
                    // reset and shown as 0 before Resume turns input back on.
                    _gameController.AttemptInputContinueThisMilestone();
                    _mapUICanvasController.WonAnimationPanelUIController.HidePanel();

                    PersistenceManager.SoundManager.CrossfadeMusicTo(_gameController.MapConfig.OverrideMusic != null ? _gameController.MapConfig.OverrideMusic : _gameController.MapEntryConfig.Music, 1f);

                    ResetDaySpeed();
                    _mapUICanvasController.CompletionPanelUIController.SetDaySpeed(_daySpeed);
                    yield return StartCoroutine(Resume());
                }
                break;

            case WonAnimationPanelUIController.WonPanelPlayerChoiceEnum.Skip:
            default:
                {
                    // Skip, and any choice not listed, leave for the menu.
                    TransitionBackToMenu();
                    break;
                }
        }
    }

    /// <summary>
    /// Final win: same pause and day-end steps as a loss, then the end-of-game won animation with
    /// the leaderboard, then the player's choice.
    /// </summary>
    public IEnumerator DoOnGameControllerEndOfGameWon(
        LeaderboardSO leaderBoard,
        long previousMaxTotalMoney,
        long currentTotalMoney,
        long totalMoneyGoal
    )
    {
        PauseGame();

        if (_tutorialController != null)
        {
            _tutorialController.OnEndingGame();
        }

        // fade ambience music
        StartCoroutine(PersistenceManager.SoundManager.DoMuteAmbientGroup());

        ResetDaySpeed();

        _mapUICanvasController.InGameNavigationController.SetAtDay(false);
        _mapUICanvasController.CompletionPanelUIController.OnDayEnding(false);

        var winningSentence = ScriptableObjectsManager.SentenceLibrary.GetCurrentWinningSentence();
        yield return StartCoroutine(_mapUICanvasController.WonAnimationPanelUIController.DoAnimateShowAtEndOfGame(
            leaderBoard,
            _cutsceneManager,
            winningSentence,
            previousMaxTotalMoney,
            currentTotalMoney,
            totalMoneyGoal
        ));
        switch (_mapUICanvasController.WonAnimationPanelUIController.PlayerChoice)
        {
            // Replay hides the won panel and shows the back panel while staying paused; input
            // returns after 0.4 s of real time.
            case WonAnimationPanelUIController.WonPanelPlayerChoiceEnum.Replay:
                {
                    _mapUICanvasController.WonAnimationPanelUIController.HidePanel();
                    _mapUICanvasController.BackPanelUIController.DisplayPanel(false);
                    StartCoroutine(DoDelayStartListeningToUserInput(0.4f));
                    break;
                }
            case WonAnimationPanelUIController.WonPanelPlayerChoiceEnum.Skip:
            default:
                {
                    TransitionBackToMenu();
                    break;
                }
        }
    }
    #endregion

    /// <summary>
    /// Proposing an awaiting action gives the same money-panel warning and negative sound as
    /// lacking money.
    /// </summary>
    public void OnGameControllerStartProposingAwaitingAction()
    {
        OnGameControllerNotifyNotEnoughMoney();
    }

    public void OnGameControllerNotifyNotEnoughMoney()
    {
        _mapUICanvasController.MoneyPanelUIController.NotifyNotEnoughMoney();
        PersistenceManager.SoundManager.PlayNegativeSound();
    }

    public void OnGameControllerAddAwaitingAction(IAwaitingAction awaitingAction)
    {
        _mapUICanvasController.MoneyPanelUIController.NotifyAwaitingAction(awaitingAction);
    }

    public void OnGameControllerResetAwaitingAction()
    {
        _mapUICanvasController.MoneyPanelUIController.HideAwaitingAction();
    }

    /// <summary>
    /// The back button opens the pause panel only when input is live and the game is not already
    /// paused.
    /// </summary>
    private void _mapUICanvasController_OnBackButtonClick(object sender, EventArgs e)
    {
        if (_listenToUserInput && !_gameIsPaused)
        {
            HandleInputDisplayBackPanel();
        }
    }

    #region BACK_PANEL_EVENTS
    /// <summary>
    /// Order matters here. PauseGame stops listening and sets Time.timeScale to 0, so the delay
    /// that reopens input has to use real time; a scaled wait would not advance while paused.
    /// </summary>
    private void HandleInputDisplayBackPanel()
    {
        PersistenceManager.SoundManager.PlayButtonSound();
        PauseGame();
        _mapUICanvasController.BackPanelUIController.DisplayPanel(true);
        StartCoroutine(DoDelayStartListeningToUserInput(0.4f));
    }

    /// <summary>
    /// Gated only on listening, since this event comes from the panel shown while paused.
    /// </summary>
    private void _mapUICanvasController_OnBackPanelQuitEvent(object sender, System.EventArgs e)
    {
        if (_listenToUserInput)
        {
            HandleInputQuit();
        }
    }

    /// <summary>
    /// Input goes off before quitting, so no further event acts during the scene transition.
    /// </summary>
    private void HandleInputQuit()
    {
        PersistenceManager.SoundManager.PlayButtonSound();
        StopListeningToUserInput();
        UserDataManager.QuitPlayingAMap();
        TransitionBackToMenu();
    }

    private void _mapUICanvasController_OnBackPanelResumeEvent(object sender, System.EventArgs e)
    {
        if (_listenToUserInput)
        {
            HandleInputHideBackPanelAndResume();
        }
    }

    /// <summary>
    /// Input is cut before the panel is hidden; Resume turns it back on after the end of the
    /// current frame.
    /// </summary>
    private void HandleInputHideBackPanelAndResume()
    {
        PersistenceManager.SoundManager.PlayButtonSound();
        StopListeningToUserInput();
        _mapUICanvasController.BackPanelUIController.HidePanel();
        StartCoroutine(Resume());
    }

    /// <summary>
    /// A value of -1 or below means there is no day to restart: negative sound, and input back on
    /// at once. Otherwise editing is cancelled, the panel hidden, speed reset and the
    /// GameController restarts from that day. Input is left off here; SetupGame clears the paused
    /// flag but does not turn listening on.
    /// </summary>
    private void _mapUICanvasController_OnBackPanelRestartDayEvent(object sender, IntEventArgs e)
    {
        if (_listenToUserInput)
        {
            PersistenceManager.SoundManager.PlayButtonSound();
            StopListeningToUserInput();

            var dayRestart = e.Value;
            if (dayRestart > -1)
            {
                CancelAnyEditingElement();
                _mapUICanvasController.BackPanelUIController.HidePanel();
                ResetDaySpeed();
                _gameController.AttemptInputRestart(dayRestart);
            }
            else
            {
                PersistenceManager.SoundManager.PlayNegativeSound();
                StartListeningToUserInput();
            }
        }
    }
    #endregion

    #region MANUAL_PANEL_EVENTS
    /// <summary>
    /// Opens the manual as a pause, mirroring the back panel: sound, pause, display, and input back
    /// after 0.4 s of real time.
    /// </summary>
    private void _mapUICanvasController_OnManualButtonClickEvent(object sender, EventArgs e)
    {
        if (!_gameIsPaused && _listenToUserInput)
        {
            PersistenceManager.SoundManager.PlayButtonSound();
            PauseGame();
            _mapUICanvasController.ManualPanelUIController.DisplayPanel();
            StartCoroutine(DoDelayStartListeningToUserInput(0.4f));
        }
    }

    private void _mapUICanvasController_OnManualPanelResumeEvent(object sender, EventArgs e)
    {
        if (_listenToUserInput)
        {
            HandleInputHideManualPanelAndResume();
        }
    }

    /// <summary>
    /// Same order as HandleInputHideBackPanelAndResume, for the manual panel.
    /// </summary>
    private void HandleInputHideManualPanelAndResume()
    {
        PersistenceManager.SoundManager.PlayButtonSound();
        StopListeningToUserInput();
        _mapUICanvasController.ManualPanelUIController.HidePanel();
        StartCoroutine(Resume());
    }
    #endregion

    #region OBJECTIVE_EVENTS
    private void _mapUICanvasController_OnObjectiveDetailButtonClickEvent(object sender, EventArgs e)
    {
        if (!_gameIsPaused && _listenToUserInput)
        {
            HandleInputDisplayObjective();
        }
    }

    /// <summary>
    /// Usable from both the button and the mapped key; only the button path checks pause and
    /// listening itself.
    /// </summary>
    private void HandleInputDisplayObjective()
    {
        PersistenceManager.SoundManager.PlayButtonSound();
        _mapUICanvasController.CompletionPanelUIController.AnimateDisplayObjectiveDetail(0, 1.8f);
    }
    #endregion

    #region PLAY_DAY_SPEED_EVENT
    /// <summary>
    /// Unlike the other buttons, a click while paused or not listening gives audible feedback with
    /// the negative sound.
    /// </summary>
    private void _mapUICanvasController_OnPlayButtonClickEvent(object sender, EventArgs e)
    {
        if (!_gameIsPaused && _listenToUserInput)
        {
            HandleInputPlay();
        }else{
            PersistenceManager.SoundManager.PlayNegativeSound();
        }
    }

    /// <summary>
    /// Between days, Play starts the next day, leaving location selection first unless something is
    /// being edited. During a day, it cycles the speed. In any other map state, it does nothing.
    /// </summary>
    private void HandleInputPlay()
    {
        if (_gameController.MapState == MapStateEnum.AtEndDay)
        {
            if (!IsEditingElement)
            {
                HandleInputSelectLocation(false);
            }
            _gameController.AttemptInputStartDay();
        }
        else if (_gameController.MapState == MapStateEnum.AtDay)
        {
            // Cycles 0 to 1 to 2, then back to 0.
            _daySpeed++;
            if (_daySpeed > 2)
            {
                _daySpeed = 0;
            }
            
            PersistenceManager.SoundManager.PlayPlaySound(_daySpeed);
            // TimeScaleDaySpeed must have at least three entries, one for each index from 0 to 2.
            Time.timeScale = ScriptableObjectsManager.Settings.TimeScaleDaySpeed[_daySpeed];
            _mapUICanvasController.CompletionPanelUIController.SetDaySpeed(_daySpeed);
            if (_tutorialController != null)
            {
                _tutorialController.OnAcceleratingDay(_daySpeed);
            }
        }
    }
    #endregion

    #region DAILY_CAPSULE_TOGGLE_EVENT
    /// <summary>
    /// The event value is cast straight to CapsuleToggleType, so the canvas must send values of
    /// that enum.
    /// </summary>
    private void _mapUICanvasController_OnDailySummaryCapsuleToggleButtonClickEvent(object sender, IntEventArgs e)
    {
        if (!_gameIsPaused && _listenToUserInput)
        {
            PersistenceManager.SoundManager.PlayButtonSound();
            _gameController.AttemptInputToggleShopDailyData((CapsuleToggleType)e.Value);
        }
    }
    #endregion

    // navigation
    private void ChangeNavigationMode(GameControllersNavigationModeEnum newNavigationMode, bool setSelection = true)
    {
        // Asking for the current mode only logs. Otherwise every input map is disabled first, then
        // exactly one is enabled for the new mode, and none for None. With setSelection false,
        // Default and PauseMenu keep the current EventSystem selection, and InGameElements still
        // selects the navigation controller but skips SelectDefaultElement.
        if (newNavigationMode != _navigationMode)
        {
            InputControlsHelper.SetAllMapsEnabled(false);

            _navigationMode = newNavigationMode;
            switch (newNavigationMode)
            {
                case GameControllersNavigationModeEnum.None:
                    {
                        EventSystem.current.SetSelectedGameObject(null);
                        break;
                    }
                case GameControllersNavigationModeEnum.Default:
                    {
                        if (setSelection)
                        {
                            EventSystem.current.SetSelectedGameObject(null);
                        }
                        InputControlsHelper.SetMapsEnabled(true, InputControlsHelper.Map.Default);
                        break;
                    }
                case GameControllersNavigationModeEnum.InGameElements:
                    {
                        InputControlsHelper.SetMapsEnabled(true, InputControlsHelper.Map.GameSelection);
                        EventSystem.current.SetSelectedGameObject(_mapUICanvasController.InGameNavigationController.gameObject);
                        if (setSelection)
                        {
                            _mapUICanvasController.InGameNavigationController.SelectDefaultElement();
                        }
                        break;
                    }
                case GameControllersNavigationModeEnum.PauseMenu:
                    {
                        InputControlsHelper.SetMapsEnabled(true, InputControlsHelper.Map.Pause);
                        if (setSelection)
                        {
                            EventSystem.current.SetSelectedGameObject(_mapUICanvasController.BackButton);
                        }
                        break;
                    }
                default: DebugHelper.Log("Changing NavigationMode to an invalid mode (" + newNavigationMode.ToString() + ")."); break;
            }
        }
        else
        {
            DebugHelper.Log("Trying to change NavigationMode when already in the desired mode (" + newNavigationMode.ToString() + "). NOTHING DONE.");
        }
    }

    /// <summary>
    /// Leaves the pause menu only when the deselect came from a pointer button other than left;
    /// keyboard deselects and left clicks keep the mode.
    /// </summary>
    private void _mapUICanvasController_OnPauseMenuButtonDeselectEvent(object sender, BaseEventData e)
    {
        if (_navigationMode == GameControllersNavigationModeEnum.PauseMenu)
        {
            if (e is PointerEventData && (e as PointerEventData).button != PointerEventData.InputButton.Left)
            {
                ChangeNavigationMode(GameControllersNavigationModeEnum.Default, false);
            }
        }
    }

    /// <summary>
    /// Any deselect in the in-game navigation ends editing, but it changes the mode only when
    /// InGameElements was active.
    /// </summary>
    private void InGameNavigationController_OnDeselectEvent(object sender, BaseEventData e)
    {
        CancelAnyEditingElement();
        if (_navigationMode == GameControllersNavigationModeEnum.InGameElements)
        {
            ChangeNavigationMode(GameControllersNavigationModeEnum.Default, false);
        }
    }

    /// <summary>
    /// Submits from keyboard or controller navigation reuse the click handlers, cast by the
    /// element's declared type; other types are ignored.
    /// </summary>
    private void InGameNavigationController_OnElementSubmitEvent(object sender, IInGameElementSelectableEventArgs e)
    {
        if (e.Value != null && !_gameIsPaused && _listenToUserInput)
        {
            switch (e.Value.ElementSelectableType)
            {
                case InGameElementSelectableType.Shop:
                    HandleShopInput((ShopController)e.Value);
                    break;
                case InGameElementSelectableType.Influencer:
                    HandleInfluencerInput((InfluencerController)e.Value);
                    break;
                case InGameElementSelectableType.WalkerEmitter:
                    HandleWalkerEmitterInput((WalkerEmitterController)e.Value);
                    break;
            }
        }
    }

    /// <summary>
    /// The action-button check comes first, so an object implementing both interfaces is handled as
    /// an action.
    /// </summary>
    private void InGameNavigationController_OnBrowserElementSubmitEvent(object sender, IInGameBrowserElementSelectableEventArgs e)
    {
        if (e.Selectable != null && !_gameIsPaused && _listenToUserInput)
        {
            if (e.Selectable  is IInGameBrowserActionButton)
            {
                HandleBrowserActionInput((IInGameBrowserActionButton)e.Selectable);
            }
            else if (e.Selectable is IInGameBrowserItem)
            {
                HandleBrowserItemInput((IInGameBrowserItem)e.Selectable);
            }
        }
    }

    #region IBEHAVIOURS_HELPER_METHODS

    /// <summary>
    /// Waits in real time, so it also works while Time.timeScale is 0 after PauseGame.
    /// </summary>
    private IEnumerator DoDelayStartListeningToUserInput(float delay = 0.2f)
    {
        DebugHelper.Log("WAIT BEFORE LISTENING");
        yield return new WaitForSecondsRealtime(delay);
        StartListeningToUserInput();
    }

    private void StartListeningToUserInput()
    {
        DebugHelper.Log("listen To INPUT");
        _listenToUserInput = true;
    }

    private void StopListeningToUserInput()
    {
        DebugHelper.Log("STOP Listening");
        _listenToUserInput = false;
    }

    /// <summary>
    /// Time scale goes back to 1 before the scene change, since a pause or a day speed may have
    /// left it elsewhere.
    /// </summary>
    private void TransitionBackToMenu()
    {
        PersistenceManager.SoundManager.AbortMuteAmbientGroup();
        _gameController.StopAnyViewSounds();
        Time.timeScale = 1f;
        PersistenceManager.SceneTransitionUIController.TransitionToScene("MenuScene");
    }

    /// <summary>
    /// The selected map ID is recorded before the transition starts.
    /// </summary>
    private void TransitionToNextChallenge(MapConfigSO nextMapConfig)
    {
        PersistenceManager.SoundManager.AbortMuteAmbientGroup();
        _gameController.StopAnyViewSounds();
        Time.timeScale = 1f;

        UserDataManager.UpdateSelectedMapID(nextMapConfig.MapID);

        PersistenceManager.SceneTransitionUIController.TransitionToScene(nextMapConfig.SceneName);
    }

    /// <summary>
    /// Restores the time scale for the current day speed, unmutes, returns to Default navigation
    /// and clears the pause flag. Listening comes back only after the end of the current frame.
    /// </summary>
    private IEnumerator Resume()
    {
        Time.timeScale = ScriptableObjectsManager.Settings.TimeScaleDaySpeed[_daySpeed];
        PersistenceManager.SoundManager.UnMuteAmbientGroup();
        ChangeNavigationMode(GameControllersNavigationModeEnum.Default);
        _gameIsPaused = false;
        yield return new WaitForEndOfFrame();
        StartListeningToUserInput();
    }

    /// <summary>
    /// Input goes off before time stops. Editing is cancelled and navigation set to None, so no
    /// selection or input map stays active behind the panel.
    /// </summary>
    private void PauseGame()
    {
        StopListeningToUserInput();
        Time.timeScale = 0f;
        StartCoroutine(PersistenceManager.SoundManager.DoMuteAmbientGroup());
        _gameIsPaused = true;
        CancelAnyEditingElement();
        ChangeNavigationMode(GameControllersNavigationModeEnum.None);
    }

    /// <summary>
    /// Also applies the speed-0 time scale at once; callers rely on this to leave fast-forward.
    /// </summary>
    private void ResetDaySpeed()
    {
        _daySpeed = 0;
        Time.timeScale = ScriptableObjectsManager.Settings.TimeScaleDaySpeed[_daySpeed];
    }

    /// <summary>
    /// True until the stop-editing callbacks clear the fields, even after CancelAnyEditingElement
    /// has run.
    /// </summary>
    private bool IsEditingElement
    {
        get { return _editingShop != null || _editingInfluencer != null; }
    }

    /// <summary>
    /// Only asks the GameController to stop; the fields are cleared later by the stop-editing
    /// callbacks.
    /// </summary>
    private void CancelAnyEditingElement()
    {
        if (_editingShop != null)
        {
            _gameController.StopEditingShop(_editingShop);
        }
        if (_editingInfluencer != null)
        {
            _gameController.StopEditingInfluencer(_editingInfluencer);
        }
    }

    #endregion;
}
