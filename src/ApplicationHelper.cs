using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class ApplicationHelper {
    //#######################
    //## METHODS
    //#######################

    // SCENE LOADING
    /// <summary>
    /// Loads a scene if it has not be already. If so, does nothing.
    /// <param name="additive">Does not unload other scenes if set to true</param>
    /// </summary>
    public static void LoadScene(string sceneName, bool additive = false, bool unloadCurrentScene = false) {
        if (SceneManager.GetSceneByName(sceneName).isLoaded) {
            return;
        }
        if (unloadCurrentScene) {
            UnloadCurrentSceneAsync();
        }
        SceneManager.LoadScene(sceneName, additive ? LoadSceneMode.Additive : LoadSceneMode.Single);
    }

    public static void SetActiveScene(Scene scene) {
        SceneManager.SetActiveScene(scene);
    }

    /// <summary>
    /// Loads a scene asynchronously. Does not verify if scene has be already loaded or not.
    /// <param name="additive">Does not unload other scenes if set to true</param>
    /// </summary>
    public static AsyncOperation LoadSceneAsync(string sceneName, bool additive = false, bool unloadCurrentScene = false) {
        if(SceneManager.GetSceneByName(sceneName).isLoaded) {
            DebugHelper.Log("Scene " + sceneName + " is already loaded");
        }
        if (unloadCurrentScene) {
            UnloadCurrentSceneAsync();
        }
        return SceneManager.LoadSceneAsync(sceneName, additive ? LoadSceneMode.Additive : LoadSceneMode.Single);
    }

    /// <summary>
    /// Unloads the active scene asynchronously
    /// </summary>
    public static AsyncOperation UnloadCurrentSceneAsync() {
        return SceneManager.UnloadSceneAsync(SceneManager.GetActiveScene());
    }
    /// <summary>
    /// Unloads a scene asynchronously, given its name
    /// </summary>
    public static AsyncOperation UnloadSceneAsync(string sceneName) {
        return SceneManager.UnloadSceneAsync(sceneName);
    }

    public static string CurrentSceneName {
        get { return SceneManager.GetActiveScene().name; }
    }
}
