// Stand-in for Unity's UnityEngine.SceneManagement, written for this project from the game's calls.
// Scenes are built by code registered with StandIn.Engine.RegisterScene, not read from scene files.
using System.Collections.Generic;
using StandIn;

namespace UnityEngine.SceneManagement {
    public enum LoadSceneMode {
        Single,
        Additive
    }

    public struct Scene {
        internal readonly SceneData _data;

        internal Scene(SceneData data) {
            _data = data;
        }

        public string name {
            get { return _data == null ? null : _data.Name; }
        }

        public bool isLoaded {
            get { return _data != null && _data.Loaded; }
        }
    }

    public static class SceneManager {
        public static Scene GetActiveScene() {
            return new Scene(Engine.ActiveScene);
        }

        public static bool SetActiveScene(Scene scene) {
            if (!scene.isLoaded) {
                return false;
            }
            Engine.ActiveScene = scene._data;
            return true;
        }

        public static Scene GetSceneByName(string name) {
            return new Scene(Engine.FindLoadedScene(name));
        }

        public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single) {
            Engine.RequestLoad(sceneName, mode, null);
        }

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode = LoadSceneMode.Single) {
            AsyncOperation op = new AsyncOperation();
            Engine.RequestLoad(sceneName, mode, op);
            return op;
        }

        public static AsyncOperation UnloadSceneAsync(Scene scene) {
            AsyncOperation op = new AsyncOperation();
            return Engine.RequestUnload(scene._data, op) ? op : null;
        }

        public static AsyncOperation UnloadSceneAsync(string sceneName) {
            return UnloadSceneAsync(GetSceneByName(sceneName));
        }
    }
}
