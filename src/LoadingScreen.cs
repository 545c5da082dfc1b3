using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using I2.Loc;

public class LoadingScreen : MonoBehaviour {
    [SerializeField] private string _sceneNameToLoad = "MenuScene";

    [SerializeField] private GameObject _engagementInvite;
    [SerializeField] private GameObject _loadingText;

    //#######################
    //## UNITY FUNCTIONS
    //#######################

    private IEnumerator Start() {
        // Get start time
        float startTime = Time.time;
        
        ApplicationHelper.LoadScene("GlobalScene", additive: true);

        // Wait until global controllers are loaded
        GameObject globalControllers = GameObject.Find("Global Controllers");
        while(globalControllers == null) {
            globalControllers = GameObject.Find("Global Controllers");
            yield return new WaitForEndOfFrame();
        }

        // Get all manager components
        PersistenceManager.SceneTransitionUIController = globalControllers.GetComponent<SceneTransitionUIController>();
        PersistenceManager.SoundManager = globalControllers.GetComponent<SoundManager>();
        PersistenceManager.StoreManager = globalControllers.GetComponent<StoreManager>();
        PersistenceManager.LeaderboardManager = globalControllers.GetComponent<LeaderboardManager>();
        PersistenceManager.AchievementManager = globalControllers.GetComponent<AchievementManager>();
        PersistenceManager.NotificationManager = globalControllers.GetComponent<NotificationManager>();
        
        Main main = GetComponent<Main>();
        yield return StartCoroutine(main.DoWaitLoad());
        
        yield return new WaitForEndOfFrame();

        PersistenceManager.StoreManager.Init();
        PersistenceManager.AchievementManager.Init();
        PersistenceManager.LeaderboardManager.Init();

        // Set up selected map entry and map ids depending on:
        // - whether user has beaten the tutorial once,
        // - whether user has quit the game while playing,
        // - whether Last Played Map ID exists in current map config library
        if (UserDataManager.IsEntryFirstMilestonedMapCompleted(0)) {
            // CASE 1: User has beaten the tutorial

            if (UserDataManager.GameSession_HasQuitWhilePlaying) {
                // User has quit the game while playing.
                // Retrieve the associated map entry and map id.
                bool hasToResetGameSession = true;
                if (UserDataManager.GameSession_LastPlayedMap != null) {
                    MapEntryConfigSO associatedMapEntry = null;
                    MapConfigSO lastPlayedMap = ScriptableObjectsManager.MapEntryConfigLibrary.TryToGetMapConfigFromLastPlayedMapID(UserDataManager.GameSession_LastPlayedMap.MapID, out associatedMapEntry);
                    
                    if (lastPlayedMap != null && associatedMapEntry != null) {
                        UserDataManager.UpdateSelectedMapEntryID(associatedMapEntry.ID);
                        UserDataManager.UpdateSelectedMapID(lastPlayedMap.MapID);
                        _sceneNameToLoad = lastPlayedMap.SceneName;
                        hasToResetGameSession = false;
                    }
                } 
                if (hasToResetGameSession) {
                    DebugHelper.LogError("INVALID GameSession has been reset: HasQuitWhilePlaying is true, while LastPlayedMap is null or its MapID doesn't exists in the current MapEntryConfigLibrary");
                    UserDataManager.ResetGameSession();
                }
            }
        } else {
            // CASE 2: User has NOT yet beaten the tutorial.
            // Start the game at the beginning.
            UserDataManager.ResetGameSession();

            MapEntryConfigSO firstMapEntryConfig = ScriptableObjectsManager.MapEntryConfigLibrary.GetMapEntryConfigAtIndex(0);
            UserDataManager.UpdateSelectedMapEntryID(firstMapEntryConfig.ID);
            UserDataManager.UpdateSelectedMapID(firstMapEntryConfig.GetFirstMilestonedMap().MapID);
            _sceneNameToLoad = "Intro";
        }

        // Wait until at least 4.5 seconds have elapsed since the start time
        while(Time.time - startTime < 4.5f) {
            yield return new WaitForEndOfFrame();
        }

        // Load the scene
        PersistenceManager.SceneTransitionUIController.TransitionToSceneAsync(_sceneNameToLoad);

        InputControlsHelper.Init();
    }
}
