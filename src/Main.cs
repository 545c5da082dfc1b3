/*
 * Holds the project's ScriptableObject assets and runs one-time startup through DoWaitLoad.
 * Startup logs app and device info, initialises the store, publishes the assets to
 * ScriptableObjectsManager, sets the frame rate, and initialises saving, user data and DOTween.
 * Once _isLoaded is set, later calls finish at once. PersistenceManager.StoreManager must already
 * be assigned before the call, as LoadingScreen does.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.SceneManagement;
using DG.Tweening;
using I2.Loc;
using Unity.VectorGraphics;

public class Main : MonoBehaviour {
    [Header("Scriptable Objects (to be set in SetScriptableObjects method)")]
    [SerializeField] private SettingsSO _settingsSO;
    [SerializeField] private MapEntryConfigLibrarySO _mapEntryConfigLibrarySO;
    [SerializeField] private PrefabLibrarySO _prefabLibrarySO;
    [SerializeField] private SpriteLibrarySO _spriteLibrarySO;
    [SerializeField] private AudioSO _audioSO;
    [SerializeField] private CutsceneLibrarySO _cutsceneLibrarySO;
    [SerializeField] private SentenceLibrarySO _sentenceLibrarySO;
    [SerializeField] private AchievementsSO _achievementsSO;

    private bool _isLoaded = false;

    //#######################
    //## UNITY FUNCTIONS
    //#######################

    public IEnumerator DoWaitLoad() {
        if (!_isLoaded) {
            DebugHelper.Log(Application.productName + " - Version: " + Application.version + " - " + Application.platform + " - Resolution: " + Screen.width + "x" + Screen.height + " - Language: " + LocalizationManager.CurrentLanguageCode, forceLog: true);

            // Load the StoreManager early, so it's ready in case of resuming unfinished transaction at launch
            PersistenceManager.StoreManager.Init();

            // This must come before SetFrameRate, which reads Settings back from
            // ScriptableObjectsManager.
            SetScriptableObjects();

            SetFrameRate();

            SaveGameHelper.Init();

            // User data starts after the save helper and is shut down before it on quit.
            UserDataManager.Init();

            DG.Tweening.DOTween.Init();
            DOTween.defaultEaseType = Ease.Linear;
            
            // Waits for the end of the frame before the flag is set and the caller's coroutine
            // resumes.
            yield return new WaitForEndOfFrame();

            _isLoaded = true;
        } else {
            yield break;
        }
    }

    private void SetScriptableObjects() {
        ScriptableObjectsManager.Settings = _settingsSO;
        ScriptableObjectsManager.MapEntryConfigLibrary = _mapEntryConfigLibrarySO;
        ScriptableObjectsManager.PrefabLibrary = _prefabLibrarySO;
        ScriptableObjectsManager.SpriteLibrary = _spriteLibrarySO;
        ScriptableObjectsManager.Audio = _audioSO;
        ScriptableObjectsManager.CutsceneLibrary = _cutsceneLibrarySO;
        ScriptableObjectsManager.SentenceLibrary = _sentenceLibrarySO;
        ScriptableObjectsManager.Achievements = _achievementsSO;
    }
    
    private void OnApplicationPause(bool pauseStatus) {
    }

    private void OnApplicationQuit() {
        DebugHelper.Log("Application Quit", forceLog: true);
        // Shutdown runs in the reverse order of startup: user data first, then the save helper.
        UserDataManager.Exit();
        SaveGameHelper.Exit();
    }

    //#######################
    //## METHODS
    //#######################
    
    private void SetFrameRate() {
        // TargetFPS comes from the Settings asset published in SetScriptableObjects.
        Application.targetFrameRate = ScriptableObjectsManager.Settings.TargetFPS;
        if (Application.isMobilePlatform) {
            QualitySettings.vSyncCount = 0;        // Disable VSync. Not setting vSyncCount to zero can cause the target frame rate to be ignored
            // An interval of 1 renders every frame instead of skipping frames.
            OnDemandRendering.renderFrameInterval = 1;
        }
    }
}
