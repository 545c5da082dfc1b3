/*
 * Builds the map-entry screen from the entry selected earlier in the session and routes button and
 * pause input to scene changes or a leaderboard overlay. Start calls SetupFromConfig once, and
 * that fills MapEntryConfig, which every click handler then reads. It also fills the milestone
 * panels in order and chooses which one gets focus. A single _listenToUserInput flag gates all
 * handlers: each accepted action clears it, and a realtime coroutine sets it again after a delay,
 * so presses during transitions or panel animations are ignored.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using Unity.VectorGraphics;
using UnityEngine;
using UnityEngine.EventSystems;

public class MapEntrySceneUIController : MonoBehaviour
{
    #region Config-driven properties

    /// <summary>
    /// Assigned only in SetupFromConfig, so it is null until Start has run.
    /// </summary>
    public MapEntryConfigSO MapEntryConfig { get; private set; }

    #endregion

    #region Unity Editor references

    [SerializeField] private TextMeshProUGUI _mapEntryTitle;

    [SerializeField] private EntryInfluencerPanelUIController _influencerPanelUIController;

    [SerializeField] private EntryAdditionalMapPanelUIController _additionalMapPanelUIController;
    /// <summary>
    /// One panel per milestone slot. Slots past the config's MilestonedMaps count are hidden, and
    /// configured maps beyond the panel count are not shown.
    /// </summary>
    [SerializeField] private List<EntryMapPanelUIController> _milestonedEntryMaps;
    [SerializeField] private EntryMapPanelUIController _additionalEntryMap;

    [SerializeField] private LBPanelUIController _lbPanelUIController;

    [SerializeField] private GameObject _pleaseWaitPanel;

    #endregion

    #region Processing Data

    /// <summary>
    /// Focused UI object captured when a leaderboard opens, so closing it can put focus back.
    /// </summary>
    private GameObject _selectedGameObjectBeforeLB;
    /// <summary>
    /// Starts false, so no input is accepted until the delayed coroutine started at the end of
    /// SetupFromConfig sets it.
    /// </summary>
    private bool _listenToUserInput = false;

    #endregion

    #region Unity Lifecycle

    private void Awake()
    {
        _pleaseWaitPanel.SetActive(false);
    }

    private void Start()
    {
        ApplicationHelper.SetActiveScene(gameObject.scene);

        SetupFromConfig();
    }

    private void Update()
    {
        // Pause acts as back. It closes the leaderboard if it is open and otherwise leaves to the
        // menu. Both handlers check the input flag, so a press during the lockout does nothing.
        if (InputControlsHelper.GetButtonDown(InputControlsHelper.UIButtons.Pause))
        {
            if (_lbPanelUIController.gameObject.activeInHierarchy)
            {
                OnBackFromLBButtonClick();
            }
            else
            {
                OnBackButtonClick();
            }
        }
    }

    #endregion

    #region Config-related functions

    private void SetupFromConfig()
    {
        MapEntryConfig = ScriptableObjectsManager.MapEntryConfigLibrary.GetMapEntry(UserDataManager.GameSession_SelectedMapEntryID);
        _mapEntryTitle.text = MapEntryConfig.Title;

        //Influencer
        bool showInfluencer = false;
        // Hard-coded false, so the influencer panel is hidden on this screen.
        _influencerPanelUIController.Display(showInfluencer);

        //Additional Map
        bool showMapOfTheMomentEntry = ScriptableObjectsManager.MapEntryConfigLibrary.MapOfTheMomentEntryID == MapEntryConfig.ID && UserDataManager.HasUnlockedMapOfTheMoment();
        if (showMapOfTheMomentEntry)
        {
            _additionalEntryMap.UpdateValues(true, MapEntryConfig.ID, ScriptableObjectsManager.MapEntryConfigLibrary.MapOfTheMomentMapConfig);
        }
        _additionalMapPanelUIController.Display(showMapOfTheMomentEntry);

        
        // Every input map is disabled, then only the UI category is enabled, so only menu controls
        // act on this screen.
        InputControlsHelper.SetAllMapsEnabled(false);
        InputControlsHelper.SetMapsEnabled(true, RewiredConsts.Category.UI);


        // This stays true through finished maps and turns false after the first unfinished one,
        // which also receives focus. Example with A finished, B unfinished and C: A and B are
        // given true, B is selected, and C is given false.
        bool previousMapHasAlreadyBeenFinished = true;

        //Entry Maps
        for (var i = 0; i < _milestonedEntryMaps.Count; i++)
        {
            if (i < MapEntryConfig.MilestonedMaps.Count)
            {
                var mapConfig = MapEntryConfig.MilestonedMaps[i];
                _milestonedEntryMaps[i].UpdateValues(previousMapHasAlreadyBeenFinished, MapEntryConfig.ID, mapConfig);

                if (previousMapHasAlreadyBeenFinished && !_milestonedEntryMaps[i].MapHasAlreadyBeenFinished)
                {
                    EventSystem.current.SetSelectedGameObject(_milestonedEntryMaps[i].SelectableGameObject);
                    previousMapHasAlreadyBeenFinished = false;
                }
            }
            else
            {
                _milestonedEntryMaps[i].gameObject.SetActive(false);
            }
        }

        // Reached with nothing selected when the loop found no unfinished map, for example when
        // every milestone is finished.
        if( EventSystem.current.currentSelectedGameObject == null)
        {
            if(showMapOfTheMomentEntry && UserDataManager.GameSession_IsTransitioningToMapEntrySceneFromMotMMenu)
            {
                EventSystem.current.SetSelectedGameObject(_additionalEntryMap.SelectableGameObject);
            }
            else
            {
                // Indexes the panel list by the config's last milestone, so the config needs at
                // least one milestoned map and no more maps than there are panels.
                EventSystem.current.SetSelectedGameObject(_milestonedEntryMaps[MapEntryConfig.MilestonedMaps.Count -1].SelectableGameObject);
            }

        }

        // One-shot flag, cleared so a later entry into this scene does not default focus to the
        // additional map.
        UserDataManager.UpdateIsTransitioningToMapEntrySceneFromMotMMenu(false);

        // Input is accepted 0.4 s after setup, and the unscaled time is logged when that happens.
        StartCoroutine(DoDelayStartListeningToUserInput(0.4f, true));
    }

    #endregion

    #region Event Handling

    /// <summary>
    /// The index addresses both the panel list and the config list, so the two must line up.
    /// </summary>
    public void OnPlayMilestonedMapButtonClick(int index)
    {
        if (_listenToUserInput)
        {
            // A locked map only plays the negative sound and leaves input enabled.
            if (!_milestonedEntryMaps[index].MapIsLocked)
            {
                // Nothing turns input back on here, because the scene is being left.
                StopListeningToUserInput();

                UserDataManager.UpdateSelectedMapID(MapEntryConfig.MilestonedMaps[index].MapID);

                PersistenceManager.SceneTransitionUIController.TransitionToScene(MapEntryConfig.MilestonedMaps[index].SceneName);
            }
            else
            {
                PersistenceManager.SoundManager.PlayNegativeSound();
            }
        }
    }

    public void OnPlayAdditionnalMapButtonClick()
    {
        if(_listenToUserInput)
        {
            if (!_additionalEntryMap.MapIsLocked)
            {
                StopListeningToUserInput();

                UserDataManager.UpdateSelectedMapID(ScriptableObjectsManager.MapEntryConfigLibrary.MapOfTheMomentMapConfig.MapID);
                UserDataManager.UpdateGameData_HasLaunchedMapOfTheMoment();

                PersistenceManager.SceneTransitionUIController.TransitionToScene(ScriptableObjectsManager.MapEntryConfigLibrary.MapOfTheMomentMapConfig.SceneName);

            }
            else
            {
                PersistenceManager.SoundManager.PlayNegativeSound();
            }
        }
    }

    public void OnBackButtonClick()
    {
        if (_listenToUserInput)
        {
            StopListeningToUserInput();

            // The literal must match a scene name the transition controller can load.
            PersistenceManager.SceneTransitionUIController.TransitionToScene("MenuScene");
        }
    }

    public void OnBackFromLBButtonClick()
    {
        if (_listenToUserInput)
        {
            StopListeningToUserInput();

            _lbPanelUIController.Hide();

            // Null when nothing was focused as the leaderboard opened, and in that case focus is
            // left as it is.
            if(_selectedGameObjectBeforeLB != null)
            {
                EventSystem.current.SetSelectedGameObject(_selectedGameObjectBeforeLB);
            }

            StartCoroutine(DoDelayStartListeningToUserInput(0.6f));
        }
    }

    public void OnOpenLBDetailsButtonClick(int index)
    {
        if (_listenToUserInput)
        {
            StopListeningToUserInput();

            // Saved so OnBackFromLBButtonClick can restore focus after the overlay closes.
            _selectedGameObjectBeforeLB = EventSystem.current.currentSelectedGameObject;
            _lbPanelUIController.Display(MapEntryConfig.MilestonedMaps[index].Leaderboard);
               
            // Opening locks input for 1.2 s, twice as long as closing does (0.6 s).
            StartCoroutine(DoDelayStartListeningToUserInput(1.2f));
        }
    }

    public void OnOpenAdditionalMapLBDetailsButtonClick()
    {
        if(_listenToUserInput)
        {
            StopListeningToUserInput();

            _selectedGameObjectBeforeLB = EventSystem.current.currentSelectedGameObject;
            _lbPanelUIController.Display(ScriptableObjectsManager.MapEntryConfigLibrary.MapOfTheMomentMapConfig.Leaderboard);

            StartCoroutine(DoDelayStartListeningToUserInput(1.2f));
        }
    }

    /// <summary>
    /// Waits in realtime, so the delay still elapses while Time.timeScale is 0.
    /// </summary>
    IEnumerator DoDelayStartListeningToUserInput(float delay = 0.2f, bool log = false)
    {
        yield return new WaitForSecondsRealtime(delay);
        StartListeningToUserInput();

        if (log == true)
        {
            DebugHelper.Log(Time.unscaledTime);
        }
    }

    private void StartListeningToUserInput()
    {
        _listenToUserInput = true;
    }

    private void StopListeningToUserInput()
    {
        _listenToUserInput = false;
    }

    #endregion
}
