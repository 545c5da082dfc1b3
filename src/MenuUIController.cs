/*
 * Drives the main menu scene. Awake sets the sound icons, the desktop-only buttons, the
 * map-of-the-moment panel and the safe-area padding. Start then picks which map entry to scroll
 * to, limits input to the UI maps, selects that entry and starts the menu music before it unlocks
 * input. Update routes the section-switching actions to EventSystem selection, and the selected
 * entry's move event is forwarded here to step the list or jump to the left section. The click
 * handlers share _listenToUserInput: it stays false until Start finishes, and the map-launch and
 * quit handlers clear it so that later clicks only play the negative sound.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Playables;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MenuUIController : MonoBehaviour
{
  [SerializeField]
  MapEntryListPanelUIController _mapEntryListPanelUIController = default;
  [SerializeField]
  RectTransform _buttonPanelTransform = default;
  [SerializeField]
  Image _musicOffImage = default;
  [SerializeField]
  Image _soundOffImage = default;
  [SerializeField]
  GameObject _fullscreenButton = default;
  [SerializeField]
  GameObject _achievementsButton = default;
  [SerializeField]
  Image _achievementsImage = default;
  [SerializeField]
  GameObject _infoButton = default;
  [SerializeField]
  GameObject _quitButton = default;
  [SerializeField]
  GameObject _leftSectionFirstSelectableGameObject = default;

  [Header("MotM Panels")]
  [SerializeField]
  GameObject _defaultMapOfTheMomentPanel = default;
  [SerializeField]
  GameObject _halloweenMapOfTheMomentPanel = default;

  /// <summary>
  /// Chosen in Awake: the Halloween panel when that calendar event is active and the panel is
  /// assigned, otherwise the default panel. MoveSelectedToSectionLeft reads it later.
  /// </summary>
  GameObject _mapOfTheMomentPanel = null;

  /// <summary>
  /// Gates every public click handler. It is false until the end of Start, so clicks during the
  /// first frame's wait are refused with the negative sound.
  /// </summary>
  bool _listenToUserInput;

  /// <summary>
  /// Guards a one-time capture of the button panel's designer width, so repeated MoveIntoSafeArea
  /// calls add the inset to the original width rather than to an already widened one.
  /// </summary>
  bool _hasAlreadyMovedToSafeArea;
  float _originalButtonPanelWidth;

  private void Awake()
  {
    // The off icons show when the matching channel is disabled, so the menu reflects the persisted
    // settings before any click.
    _musicOffImage.gameObject.SetActive(PersistenceManager.SoundManager.IsMusicOn == false);
    _soundOffImage.gameObject.SetActive(PersistenceManager.SoundManager.IsSoundOn == false);

    // Fullscreen and quit are desktop-only. Hiding quit also changes the button reordering below
    // and the UIToggleSection target in Update.
    if (SystemInfo.deviceType != DeviceType.Desktop)
    {
      _fullscreenButton.SetActive(false);
      _quitButton.SetActive(false);
    }

    //Special Event special collection (Halloween only)
    CalendarSpecialEventTypeEnum calendarSpecialEventType = ScriptableObjectsManager.MapEntryConfigLibrary.CalendarSpecialEvent;
    if (calendarSpecialEventType == CalendarSpecialEventTypeEnum.Halloween && _halloweenMapOfTheMomentPanel != null)
      _mapOfTheMomentPanel = _halloweenMapOfTheMomentPanel;

    //Map of the moment default (if not special event)
    if (_mapOfTheMomentPanel == null)
      _mapOfTheMomentPanel = _defaultMapOfTheMomentPanel;

    bool displayMOTM = UserDataManager.HasUnlockedMapOfTheMoment();
    _mapOfTheMomentPanel.SetActive(displayMOTM);

    if (displayMOTM)
      PersistenceManager.NotificationManager.Init();

    // The panel only shows once it is unlocked. When it shows and a new one is pending, its
    // timeline plays as an announcement, if the panel has a PlayableDirector.
    if (displayMOTM && UserDataManager.GameData_ShouldNotifyNewMapOfTheMoment)
    {
      PlayableDirector playableDirector = _mapOfTheMomentPanel.GetComponent<PlayableDirector>();
      if (playableDirector != null)
        playableDirector.Play();

      PersistenceManager.NotificationManager.Init();
    }

    // Subscribed here and removed in OnDestroy. The handler turns horizontal moves on the selected
    // entry into list steps or a jump to the left section.
    _mapEntryListPanelUIController.SelectedMapEntryController.OnMoveHandlingEvent += SelectedMapEntryController_OnMoveHandlingEvent;

    MoveIntoSafeArea();

    //Achievements

    if (PersistenceManager.StoreManager.IsAuthenticated && PersistenceManager.StoreManager.HasAchievements == false)
    {
      // Hidden only when the store is authenticated and reports no achievements; an
      // unauthenticated store leaves the button visible.
      _achievementsButton.SetActive(false);
    }
    // The buttons move up to fill the gap left by the hidden achievements button. With quit
    // visible, quit takes info's slot and info takes achievements' slot; without quit, only info
    // shifts. The check uses activeInHierarchy, so it relies on the desktop check above having run
    // first.
    if (_achievementsButton.activeInHierarchy == false)
    {
      if (_quitButton.activeInHierarchy == true)
      {
        //Switch first button with second one
        _quitButton.transform.position = _infoButton.transform.position;
        _infoButton.transform.position = _achievementsButton.transform.position;
      }
      else
      {
        //Switch second button with third one
        _infoButton.transform.position = _achievementsButton.transform.position;
      }
    }
  }

  private void OnDestroy()
  {
    // Mirrors the subscription in Awake, so the entry controller's event no longer references this
    // menu once it is destroyed.
    _mapEntryListPanelUIController.SelectedMapEntryController.OnMoveHandlingEvent -= SelectedMapEntryController_OnMoveHandlingEvent;
  }

  /// <summary>
  /// Widens the button panel by the left safe-area inset while keeping its anchors. Example: an
  /// original width of 300 with Screen.safeArea.x of 44 gives 344; with no inset it stays 300.
  /// </summary>
  public void MoveIntoSafeArea()
  {
    if (!_hasAlreadyMovedToSafeArea)
    {
      _originalButtonPanelWidth = _buttonPanelTransform.sizeDelta.x;
      _hasAlreadyMovedToSafeArea = true;
    }

    float safeX = Screen.safeArea.x;

    //Only using the safeArea left offset (even for notch design)
    //We don't care about safe area width, but the outer limit

    _buttonPanelTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, _originalButtonPanelWidth + safeX);
  }

  /// <summary>
  /// Runs as a coroutine. The active scene is set first, and everything else waits for the end of
  /// the first frame before reading the session, scrolling and enabling input.
  /// </summary>
  private IEnumerator Start()
  {
    ApplicationHelper.SetActiveScene(gameObject.scene);
    yield return new WaitForEndOfFrame();

    if (UserDataManager.GameSession_HasQuitWhilePlaying)
    {
      DebugHelper.LogError("INVALID GameSession has been reset: HasQuitWhilePlaying is true, while starting the MapEntryMenu");
      //Invalid case, reset automatically to avoid softlock, but it should be fixed asap!
      UserDataManager.ResetGameSession();
    }

    // Stays at the first entry when there is no selection and no last played map, or when the
    // lookup returns -1.
    int mapEntryIndexToSelect = 0;

    //Manage auto-scroll to last played map (more convenient)
    if (string.IsNullOrEmpty(UserDataManager.GameSession_SelectedMapEntryID) == false)
    {
      // The session's selected entry takes priority over the last played map.
      int mapEntryIndex = ScriptableObjectsManager.MapEntryConfigLibrary.GetMapEntryIndex(UserDataManager.GameSession_SelectedMapEntryID);
      if (mapEntryIndex > -1)
      {
        // Entry 0 is skipped in favour of entry 1 once its first milestoned map is completed.
        // Example: the ID resolves to 0 and that map is done, so index 1 is used; if it resolves
        // to 3, index 3 is used.
        if (mapEntryIndex == 0 && UserDataManager.IsEntryFirstMilestonedMapCompleted(0))
          mapEntryIndexToSelect = 1;
        else
          mapEntryIndexToSelect = mapEntryIndex;
      }
    }
    else if (UserDataManager.GameSession_LastPlayedMap != null)
    {
      int mapEntryIndex = ScriptableObjectsManager.MapEntryConfigLibrary.TryToGetEntryIndexFromLastPlayedMapID(UserDataManager.GameSession_LastPlayedMap.MapID);
      if (mapEntryIndex > -1)
      {
        // Same rule as above, applied to the entry found from the last played map's ID.
        if (mapEntryIndex == 0 && UserDataManager.IsEntryFirstMilestonedMapCompleted(0))
          mapEntryIndexToSelect = 1;
        else
          mapEntryIndexToSelect = mapEntryIndex;
      }
    }

    _mapEntryListPanelUIController.ForceScrollToSelectedIndex(mapEntryIndexToSelect);

    // Disables every input map, then enables only the UI maps, so only their actions are read here.
    InputControlsHelper.SetAllMapsEnabled(false);
    InputControlsHelper.SetMapsEnabled(true, RewiredConsts.Category.UI);

    // Selecting the entry after the scroll makes controller navigation start there. Update
    // compares against this same object to decide which way focus toggles.
    EventSystem.current.SetSelectedGameObject(_mapEntryListPanelUIController.SelectedMapEntryController.SelectableGameObject);

    PersistenceManager.SoundManager.FadeOutInMusic(ScriptableObjectsManager.Audio.MenuMusic, true, 1f, .5f, .5f);

    bool shouldAskForReview = UserDataManager.GameData_ShouldAskForReview;

    // Input opens only here, after all the setup above has run.
    _listenToUserInput = true;
  }

  private void Update()
  {
    // UIToggleSection toggles focus. From the map entry it goes to quit if quit is visible, else to the
    // left section; from anywhere else it returns to the map entry.
    if (InputControlsHelper.GetButtonDown(RewiredConsts.Action.UIToggleSection))
    {
      if (EventSystem.current.currentSelectedGameObject == _mapEntryListPanelUIController.SelectedMapEntryController.SelectableGameObject)
      {
        if (_quitButton.activeInHierarchy == true)
        {
          EventSystem.current.SetSelectedGameObject(_quitButton);
        }
        else
        {
          MoveSelectedToSectionLeft();
        }
      }
      else
      {
        EventSystem.current.SetSelectedGameObject(_mapEntryListPanelUIController.SelectedMapEntryController.SelectableGameObject);
      }
    }
    else if (InputControlsHelper.GetButtonDown(RewiredConsts.Action.UICancel))
    {
      // Cancel returns focus to the selected map entry wherever focus currently is.
      EventSystem.current.SetSelectedGameObject(_mapEntryListPanelUIController.SelectedMapEntryController.SelectableGameObject);
    }
    else if (InputControlsHelper.GetButtonDown(RewiredConsts.Action.UISectionLeft) ||
        InputControlsHelper.GetButtonDown(RewiredConsts.Action.UISectionRight))
    {
      // Both the section-left and section-right actions lead to the left section; there is no
      // right-hand target.
      MoveSelectedToSectionLeft();
    }
    else if (InputControlsHelper.GetButtonDown(RewiredConsts.Action.UIMenu))
    {
      // Toggles between the map entry and the left section, like UIToggleSection but without the
      // quit-button branch.
      if (EventSystem.current.currentSelectedGameObject == _mapEntryListPanelUIController.SelectedMapEntryController.SelectableGameObject)
      {
        MoveSelectedToSectionLeft();
      }
      else
      {
        EventSystem.current.SetSelectedGameObject(_mapEntryListPanelUIController.SelectedMapEntryController.SelectableGameObject);
      }
    }
  }

  void MoveSelectedToSectionLeft()
  {
    DebugHelper.Log("Move to Left");
    // Focus goes to the first Selectable inside the visible map-of-the-moment panel. When that
    // panel is hidden or absent, it goes to the configured first object of the left section.
    if (_mapOfTheMomentPanel != null && _mapOfTheMomentPanel.activeInHierarchy == true)
      EventSystem.current.SetSelectedGameObject(_mapOfTheMomentPanel.GetComponentInChildren<Selectable>().gameObject);
    else
      EventSystem.current.SetSelectedGameObject(_leftSectionFirstSelectableGameObject);
  }

  /// <summary>
  /// Called by the selected entry controller on navigation moves. Left on the first entry leaves
  /// the list for the left section; any other left, and every right, steps the list. Only these two
  /// directions are marked used, so up and down fall through.
  /// </summary>
  private void SelectedMapEntryController_OnMoveHandlingEvent(object sender, AxisEventData eventData)
  {
    switch (eventData.moveDir)
    {
      case MoveDirection.Left:
        if (_mapEntryListPanelUIController.SelectedMapEntryIsTheFirst == true)
        {
          MoveSelectedToSectionLeft();
        }
        else
        {
          _mapEntryListPanelUIController.OnMoveToPreviousButtonClick();
        }
        eventData.Use();
        break;
      case MoveDirection.Right:
        _mapEntryListPanelUIController.OnMoveToNextButtonClick();
        eventData.Use();
        break;
    }
  }

  public void OnMapOfTheMomentButtonClick()
  {
    if (_listenToUserInput == true)
    {
      // When no map-of-the-moment entry ID is configured, the click does nothing, not even play a
      // sound.
      string mapEntryID = ScriptableObjectsManager.MapEntryConfigLibrary.MapOfTheMomentEntryID;
      if (string.IsNullOrEmpty(mapEntryID) == false)
      {
        // Input is locked before the transition so a second click cannot start another one. The
        // MotM-launch flag is set true here and false in OnPlayButtonClick.
        _listenToUserInput = false;
        UserDataManager.UpdateIsTransitioningToMapEntrySceneFromMotMMenu(true);
        UserDataManager.UpdateSelectedMapEntryID(mapEntryID);
        UserDataManager.UpdateGameData_HasLaunchedMapOfTheMoment();
        PersistenceManager.SoundManager.PlayButtonSound();
        PersistenceManager.SceneTransitionUIController.TransitionToScene("MapEntryScene");
      }
    }
    else
      PersistenceManager.SoundManager.PlayNegativeSound();
  }

  public void OnPlayButtonClick()
  {
    if (_listenToUserInput == true)
    {
      bool isSelectedMapEntryLocked;
      // Returns null when there is no playable entry and reports a locked selection through the
      // out flag; both cases end in the negative sound.
      MapEntryConfigSO mapEntryToPlay = _mapEntryListPanelUIController.GetPlayableMapEntry(out isSelectedMapEntryLocked);
      if (mapEntryToPlay != null)
      {
        // A locked entry is refused, like a missing entry.
        if (isSelectedMapEntryLocked == false)
        {
          _listenToUserInput = false;
          UserDataManager.UpdateIsTransitioningToMapEntrySceneFromMotMMenu(false);
          UserDataManager.UpdateSelectedMapEntryID(mapEntryToPlay.ID);
          // An entry with a single map goes straight to that map's scene; when this returns null,
          // MapEntryScene is loaded instead.
          MapConfigSO mapToPlay = mapEntryToPlay.TryToGetUniqueMapConfig();

          PersistenceManager.SoundManager.PlayButtonSound();
          if (mapToPlay != null)
          {
            UserDataManager.UpdateSelectedMapID(mapToPlay.MapID);

            // The map whose ID is "TUTO" loads the Intro scene instead of its own scene.
            if (mapToPlay.MapID.ID == "TUTO")
              PersistenceManager.SceneTransitionUIController.TransitionToScene("Intro");
            else
              PersistenceManager.SceneTransitionUIController.TransitionToScene(mapToPlay.SceneName);
          }
          else
          {
            PersistenceManager.SceneTransitionUIController.TransitionToScene("MapEntryScene");
          }
        }
        else
          PersistenceManager.SoundManager.PlayNegativeSound();
      }
      else
        PersistenceManager.SoundManager.PlayNegativeSound();
    }
    else
      PersistenceManager.SoundManager.PlayNegativeSound();
  }

  public void OnMusicButtonClick()
  {
    if (_listenToUserInput == true)
    {
      // The flag is cleared and restored within the same synchronous call, so it only brackets the
      // toggle.
      _listenToUserInput = false;

      PersistenceManager.SoundManager.PlayButtonSound();
      PersistenceManager.SoundManager.SetMusicOnOff(!PersistenceManager.SoundManager.IsMusicOn);

      _musicOffImage.gameObject.SetActive(PersistenceManager.SoundManager.IsMusicOn == false);

      // Reads the setting back after toggling, then resumes or pauses the music to match it.
      if (PersistenceManager.SoundManager.IsMusicOn == true)
        PersistenceManager.SoundManager.ResumeMusic(ScriptableObjectsManager.Audio.MenuMusic);
      else
        PersistenceManager.SoundManager.PauseMusic();

      _listenToUserInput = true;
    }
    else
      PersistenceManager.SoundManager.PlayNegativeSound();
  }

  public void OnSoundButtonClick()
  {
    if (_listenToUserInput == true)
    {
      _listenToUserInput = false;

      // The button sound is played before switching off or after switching on, so it is heard
      // either way: on to off plays it while sound is still on, off to on plays it once sound is
      // enabled.
      if (PersistenceManager.SoundManager.IsSoundOn == true)
        PersistenceManager.SoundManager.PlayButtonSound();

      PersistenceManager.SoundManager.SetSoundOnOff(!PersistenceManager.SoundManager.IsSoundOn);

      if (PersistenceManager.SoundManager.IsSoundOn == true)
        PersistenceManager.SoundManager.PlayButtonSound();

      _soundOffImage.gameObject.SetActive(PersistenceManager.SoundManager.IsSoundOn == false);

      _listenToUserInput = true;
    }
    else
      PersistenceManager.SoundManager.PlayNegativeSound();
  }

  public void OnFullscreenButtonClicked()
  {
    if (_listenToUserInput == true)
    {
      _listenToUserInput = false;

      PersistenceManager.SoundManager.PlayButtonSound();

      // The IsFullscreen key defaults to 1, so with nothing stored the game counts as fullscreen
      // and the first click switches to windowed. The stored value is flipped before the mode
      // change.
      bool isFullscreen = PlayerPrefs.GetInt("IsFullscreen", 1) == 1;

      PlayerPrefs.SetInt("IsFullscreen", (isFullscreen == true) ? 0 : 1);

      if (isFullscreen == true)
        SwitchToWindowedMode();
      else
        SwitchToFullscreenMode();

      _listenToUserInput = true;
    }
    else
      PersistenceManager.SoundManager.PlayNegativeSound();
  }

  void SwitchToWindowedMode()
  {
    // The windowed size is 80% of the current resolution, floored. Example: 1920x1080 becomes
    // 1536x864.
    int width = Mathf.FloorToInt(Screen.currentResolution.width * 0.8f);
    int height = Mathf.FloorToInt(Screen.currentResolution.height * 0.8f);
    Screen.SetResolution(width, height, false);
  }

  void SwitchToFullscreenMode()
  {
    // Returns to the full current resolution in fullscreen.
    Screen.SetResolution(Screen.currentResolution.width, Screen.currentResolution.height, true);
  }

  public void OnAchievementsButtonClick()
  {
    if (_listenToUserInput == true)
    {
      // Unlike the launch handlers, this leaves the flag set, so the menu keeps accepting clicks
      // after the native UI opens.
      PersistenceManager.SoundManager.PlayButtonSound();

      PersistenceManager.AchievementManager.DisplayNativeUI();
    }
    else
      PersistenceManager.SoundManager.PlayNegativeSound();
  }

  public void OnInfoButtonClick()
  {
    if (_listenToUserInput == true)
    {
      PersistenceManager.SoundManager.PlayButtonSound();
      // The input flag is left set during this transition, as in the language handler.
      PersistenceManager.SceneTransitionUIController.TransitionToScene("Credits");
    }
    else
      PersistenceManager.SoundManager.PlayNegativeSound();
  }

  public void OnLanguageButtonClick()
  {
    if (_listenToUserInput == true)
    {
      PersistenceManager.SoundManager.PlayButtonSound();
      PersistenceManager.SceneTransitionUIController.TransitionToScene("LanguageSelectionScene");
    }
    else
      PersistenceManager.SoundManager.PlayNegativeSound();
  }

  public void OnCloseButtonClicked()
  {
    if (_listenToUserInput == true)
    {
      _listenToUserInput = false;

      PersistenceManager.SoundManager.PlayButtonSound();
      // Input stays locked after the quit request, and the log call runs right after
      // Application.Quit in the same call.
      Application.Quit();
      DebugHelper.Log("User pressed quit button", true);
    }
    else
      PersistenceManager.SoundManager.PlayNegativeSound();
  }
}
