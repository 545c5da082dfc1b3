// The engine's part of the stand-in for Unity, written for this project: the registry of scene
// builders, the loaded scenes, the object lifecycle (Awake, OnEnable, Start, Update, FixedUpdate,
// LateUpdate, OnDisable, OnDestroy, OnApplicationQuit) and the frame loop on a simulated clock.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Object = UnityEngine.Object;

namespace StandIn {
    public sealed class SceneData {
        private static int s_nextHandle;

        public readonly int Handle = ++s_nextHandle;
        public readonly string Name;
        public readonly List<GameObject> Roots = new List<GameObject>();
        public bool Loaded = true;

        public SceneData(string name) {
            Name = name;
        }

        public List<Transform> RootTransforms() {
            List<Transform> result = new List<Transform>();
            foreach (GameObject go in Roots) {
                result.Add(go.transform);
            }
            return result;
        }
    }

    public static class Engine {
        private sealed class SceneOp {
            public string Name;
            public LoadSceneMode Mode;
            public SceneData Unload;
            public AsyncOperation Op;
        }

        /// <summary>One frame of the simulated clock, in unscaled seconds.</summary>
        public static float FrameTime = 1f / 30f;
        /// <summary>Folder that Application.persistentDataPath returns.</summary>
        public static string PersistentDataPath = "";
        public static bool QuitRequested { get; private set; }

        /// <summary>Raised at the start of each frame, before scene operations (input is fed here).</summary>
        public static event Action BeforeFrame;
        /// <summary>Raised after the Update messages, before coroutines resume (tweens run here).</summary>
        public static event Action Updated;
        /// <summary>Raised at the very end of each frame.</summary>
        public static event Action EndFrame;
        /// <summary>Raised by Reset so that the stand-ins drop their static state.</summary>
        public static event Action Resetting;

        private static readonly Dictionary<string, Action> s_builders = new Dictionary<string, Action>();
        private static readonly List<SceneData> s_scenes = new List<SceneData>();
        private static SceneData s_dontDestroyOnLoad = new SceneData("DontDestroyOnLoad");
        private static SceneData s_loading;
        private static readonly List<SceneOp> s_sceneOps = new List<SceneOp>();
        private static readonly List<Behaviour> s_behaviours = new List<Behaviour>();
        private static readonly List<Component> s_components = new List<Component>();
        private static readonly List<Behaviour> s_startQueue = new List<Behaviour>();
        private static readonly List<KeyValuePair<Object, double>> s_destroyQueue = new List<KeyValuePair<Object, double>>();
        private static readonly List<Component> s_pending = new List<Component>();
        private static int s_holdDepth;
        private static int s_prefabDepth;
        internal static bool s_creatingPlaceholder;

        public static SceneData ActiveScene { get; internal set; }

        //#######################
        //## HOST INTERFACE
        //#######################

        /// <summary>Registers the code that builds a scene, under the scene's name.</summary>
        public static void RegisterScene(string name, Action build) {
            s_builders[name] = build;
        }

        /// <summary>Loads the first scene at once, as the player does at launch.</summary>
        public static void LoadFirstScene(string name) {
            LoadNow(name, LoadSceneMode.Single);
        }

        /// <summary>Builds a prefab: an object outside every scene that gets no messages, only cloned.</summary>
        public static GameObject Prefab(string name, Action<GameObject> build) {
            s_prefabDepth++;
            s_holdDepth++;
            GameObject go = new GameObject(name);
            try {
                build?.Invoke(go);
            } finally {
                s_prefabDepth--;
                ReleaseHold();
            }
            return go;
        }

        /// <summary>Runs one frame.</summary>
        public static void Step() {
            BeforeFrame?.Invoke();
            ProcessSceneOps();

            float dt = FrameTime;
            Time.s_unscaledDeltaTime = dt;
            Time.s_unscaledTime += dt;
            Time.s_deltaTime = dt * Time.timeScale;
            Time.s_time += Time.s_deltaTime;
            Time.s_frameCount++;

            RunPendingStarts();
            // Nothing caps the frame's time here the way Time.maximumDeltaTime does in Unity, so a
            // long frame runs every fixed step it covers: FrameTime 1 with fixedDeltaTime 0.02
            // gives about 50 FixedUpdate calls in one Step.
            while (Time.s_fixedTime + Time.fixedDeltaTime <= Time.s_time + 1e-7) {
                Time.s_fixedTime += Time.fixedDeltaTime;
                Time.s_inFixedStep = true;
                try {
                    Broadcast(Messages.FixedUpdate);
                } finally {
                    Time.s_inFixedStep = false;
                }
            }
            RunPendingStarts();
            Broadcast(Messages.Update);
            Updated?.Invoke();
            Coroutines.ResumeAfterUpdate();
            Broadcast(Messages.LateUpdate);
            ProcessDestroyQueue();
            Coroutines.ResumeAtEndOfFrame();
            EndFrame?.Invoke();
        }

        /// <summary>Runs frames for the given unscaled seconds, or until the application quits.</summary>
        public static void Run(float seconds) {
            int frames = (int)Math.Round(seconds / FrameTime);
            for (int i = 0; i < frames && !QuitRequested; i++) {
                Step();
            }
        }

        internal static void RequestQuit() {
            QuitRequested = true;
        }

        /// <summary>Sends OnApplicationQuit to every script, then destroys every object, as Unity does at exit; no coroutine resumes.</summary>
        public static void Shutdown() {
            Coroutines.Clear();
            foreach (Behaviour b in new List<Behaviour>(s_behaviours)) {
                if (!b._destroyed) {
                    Messages.Send(b, Messages.OnApplicationQuit);
                }
            }
            foreach (GameObject root in LoadedRoots()) {
                DestroyNow(root);
            }
            QuitRequested = true;
        }

        /// <summary>Drops every object, scene and clock value without messages (tests boot afresh).</summary>
        public static void Reset() {
            Resetting?.Invoke();
            Coroutines.Clear();
            s_scenes.Clear();
            s_dontDestroyOnLoad = new SceneData("DontDestroyOnLoad");
            s_loading = null;
            s_sceneOps.Clear();
            foreach (Component c in s_components) {
                c._destroyed = true;
                if (c._gameObject != null) {
                    c._gameObject._destroyed = true;
                }
            }
            s_behaviours.Clear();
            s_components.Clear();
            s_startQueue.Clear();
            s_destroyQueue.Clear();
            s_pending.Clear();
            s_holdDepth = 0;
            s_prefabDepth = 0;
            ActiveScene = null;
            QuitRequested = false;
            Time.s_time = Time.s_unscaledTime = Time.s_fixedTime = 0;
            Time.s_deltaTime = Time.s_unscaledDeltaTime = 0f;
            Time.s_frameCount = 0;
            Time.timeScale = 1f;
            Time.fixedDeltaTime = 0.02f;
        }

        /// <summary>Every loaded scene, the DontDestroyOnLoad one last.</summary>
        public static List<SceneData> LoadedScenes() {
            List<SceneData> result = new List<SceneData>(s_scenes);
            if (s_dontDestroyOnLoad.Roots.Count > 0) {
                result.Add(s_dontDestroyOnLoad);
            }
            return result;
        }

        public static List<GameObject> LoadedRoots() {
            List<GameObject> result = new List<GameObject>();
            foreach (SceneData scene in LoadedScenes()) {
                result.AddRange(scene.Roots);
            }
            return result;
        }

        public static IEnumerable<Component> LiveComponents() {
            foreach (Component c in new List<Component>(s_components)) {
                if (!c._destroyed && c._gameObject != null && !c._gameObject._isPrefab && !c._gameObject._isPlaceholder) {
                    yield return c;
                }
            }
        }

        //#######################
        //## SCENES
        //#######################

        internal static SceneData FindLoadedScene(string name) {
            for (int i = s_scenes.Count - 1; i >= 0; i--) {
                if (s_scenes[i].Name == name) {
                    return s_scenes[i];
                }
            }
            return null;
        }

        internal static void RequestLoad(string name, LoadSceneMode mode, AsyncOperation op) {
            s_sceneOps.Add(new SceneOp { Name = name, Mode = mode, Op = op });
        }

        /// <summary>Queues an unload; refuses the last loaded scene, as Unity does (an error, no operation).</summary>
        internal static bool RequestUnload(SceneData scene, AsyncOperation op) {
            if (s_scenes.Count == 1 && s_scenes[0] == scene) {
                Debug.LogError("Unloading the last loaded scene '" + scene.Name + "' is not supported: load another scene instead.");
                return false;
            }
            s_sceneOps.Add(new SceneOp { Unload = scene, Op = op });
            return true;
        }

        private static void ProcessSceneOps() {
            foreach (SceneOp op in new List<SceneOp>(s_sceneOps)) {
                if (op.Unload != null || op.Name == null) {
                    s_sceneOps.Remove(op);
                    UnloadNow(op.Unload);
                    Complete(op.Op);
                    continue;
                }
                // A queued load waits only on allowSceneActivation, then happens whole at the
                // start of a Step, with progress jumping to 0.9 and then 1. Unity loads in the
                // background over as many frames as it needs.
                if (op.Op != null && op.Op.progress < 0.9f) {
                    op.Op.progress = 0.9f;
                }
                if (op.Op != null && !op.Op.allowSceneActivation) {
                    continue;
                }
                s_sceneOps.Remove(op);
                LoadNow(op.Name, op.Mode);
                Complete(op.Op);
            }
        }

        private static void Complete(AsyncOperation op) {
            if (op != null) {
                op.progress = 1f;
                op.isDone = true;
            }
        }

        private static void LoadNow(string name, LoadSceneMode mode) {
            Action build;
            if (!s_builders.TryGetValue(name, out build)) {
                // A name with no registered builder only writes to standard error and loads
                // nothing, yet ProcessSceneOps still marks its operation done. Unity logs an error
                // for a scene that is not in the build, and LoadSceneAsync then returns null.
                Console.Error.WriteLine("Scene '" + name + "' couldn't be loaded: no builder serves it yet.");
                return;
            }
            if (mode == LoadSceneMode.Single) {
                foreach (SceneData loaded in new List<SceneData>(s_scenes)) {
                    UnloadNow(loaded);
                }
            }
            SceneData scene = new SceneData(name);
            s_scenes.Add(scene);
            if (mode == LoadSceneMode.Single || ActiveScene == null) {
                ActiveScene = scene;
            }
            SceneData previousLoading = s_loading;
            s_loading = scene;
            s_holdDepth++;
            try {
                build();
            } catch (Exception e) {
                Console.Error.WriteLine("Scene '" + name + "' failed to build: " + e);
            } finally {
                s_loading = previousLoading;
                ReleaseHold();
            }
        }

        private static void UnloadNow(SceneData scene) {
            if (scene == null || !scene.Loaded) {
                return;
            }
            foreach (GameObject root in new List<GameObject>(scene.Roots)) {
                DestroyNow(root);
            }
            scene.Loaded = false;
            s_scenes.Remove(scene);
            if (ActiveScene == scene) {
                ActiveScene = s_scenes.Count > 0 ? s_scenes[0] : null;
            }
        }

        internal static void MarkDontDestroyOnLoad(GameObject go) {
            // Called on a child, this stub moves the child's whole root hierarchy to
            // DontDestroyOnLoad without a message. Unity only warns that DontDestroyOnLoad works
            // for root GameObjects, and leaves the child where it is.
            GameObject root = go.transform.root.gameObject;
            if (root._scene == null || root._scene == s_dontDestroyOnLoad) {
                return;
            }
            root._scene.Roots.Remove(root);
            root._scene = s_dontDestroyOnLoad;
            s_dontDestroyOnLoad.Roots.Add(root);
        }

        //#######################
        //## OBJECTS AND MESSAGES
        //#######################

        internal static void RegisterGameObject(GameObject go) {
            if (s_creatingPlaceholder) {
                go._isPlaceholder = true;
                return;
            }
            if (s_prefabDepth > 0) {
                go._isPrefab = true;
                return;
            }
            SceneData scene = s_loading ?? ActiveScene;
            if (scene == null) {
                // With no scene loaded, a new object goes into a fresh scene named Untitled, which
                // becomes the active one. A Unity player always has a scene loaded, so Unity has
                // no such case.
                scene = new SceneData("Untitled");
                s_scenes.Add(scene);
                ActiveScene = scene;
            }
            go._scene = scene;
            scene.Roots.Add(go);
        }

        internal static void OnComponentAdded(Component c) {
            s_components.Add(c);
            Behaviour b = c as Behaviour;
            if (b != null) {
                s_behaviours.Add(b);
            }
            if (s_holdDepth > 0) {
                c._pendingLoad = true;
                s_pending.Add(c);
                return;
            }
            if (b != null && !c._gameObject._isPrefab && c._gameObject.activeInHierarchy) {
                Activate(b);
            }
        }

        internal static void BeginHold() {
            s_holdDepth++;
        }

        /// <summary>Ends a load: fills Unity's serialization defaults, then sends Awake and OnEnable in creation order.</summary>
        internal static void ReleaseHold() {
            if (--s_holdDepth > 0) {
                return;
            }
            List<Component> pending = new List<Component>(s_pending);
            s_pending.Clear();
            foreach (Component c in pending) {
                c._pendingLoad = false;
            }
            foreach (Component c in pending) {
                if (!c._destroyed) {
                    Serialization.FillDefaults(c, placeholders: true);
                }
            }
            foreach (Component c in pending) {
                Behaviour b = c as Behaviour;
                if (b != null && !b._destroyed && !b._gameObject._isPrefab && b._gameObject.activeInHierarchy) {
                    Activate(b);
                }
            }
        }

        private static void Activate(Behaviour b) {
            if (!b._awoken) {
                b._awoken = true;
                Messages.Send(b, Messages.Awake);
            }
            if (!b._destroyed && b._enabled && !b._onEnableCalled && b._gameObject.activeInHierarchy) {
                b._onEnableCalled = true;
                Messages.Send(b, Messages.OnEnable);
                if (!b._started) {
                    s_startQueue.Add(b);
                }
            }
        }

        private static void Deactivate(Behaviour b, bool stopCoroutines) {
            if (b._onEnableCalled) {
                b._onEnableCalled = false;
                Messages.Send(b, Messages.OnDisable);
            }
            if (stopCoroutines && b is MonoBehaviour mb) {
                Coroutines.StopAll(mb);
            }
        }

        internal static void OnEnabledChanged(Behaviour b) {
            if (b._pendingLoad || b._gameObject == null || b._gameObject._isPrefab || !b._gameObject.activeInHierarchy) {
                return;
            }
            if (b._enabled) {
                Activate(b);
            } else {
                Deactivate(b, false);
            }
        }

        internal static List<GameObject> ActiveSubtree(GameObject go) {
            List<GameObject> result = new List<GameObject>();
            CollectActive(go, result);
            return result;
        }

        private static void CollectActive(GameObject go, List<GameObject> result) {
            if (!go.activeInHierarchy) {
                return;
            }
            result.Add(go);
            foreach (Transform child in go.transform._children) {
                CollectActive(child.gameObject, result);
            }
        }

        internal static void OnActivationChanged(GameObject go, List<GameObject> before) {
            if (go._isPrefab) {
                return;
            }
            bool wasActive = before.Contains(go);
            bool isActive = go.activeInHierarchy;
            if (wasActive != isActive) {
                foreach (Component c in new List<Component>(go._components)) {
                    Behaviour b = c as Behaviour;
                    if (b == null || b._destroyed || b._pendingLoad) {
                        continue;
                    }
                    if (isActive) {
                        Activate(b);
                    } else {
                        Deactivate(b, true);
                    }
                }
            }
            foreach (Transform child in new List<Transform>(go.transform._children)) {
                OnActivationChanged(child.gameObject, before);
            }
        }

        private static void RunPendingStarts() {
            while (s_startQueue.Count > 0) {
                List<Behaviour> queue = new List<Behaviour>(s_startQueue);
                s_startQueue.Clear();
                foreach (Behaviour b in queue) {
                    if (b._destroyed || b._started || !b.isActiveAndEnabled) {
                        continue;
                    }
                    b._started = true;
                    Messages.SendStart(b);
                }
            }
        }

        private static void Broadcast(int message) {
            foreach (Behaviour b in s_behaviours.ToArray()) {
                if (b._destroyed || !b._started || !b._onEnableCalled || !b._enabled || !b._gameObject.activeInHierarchy) {
                    continue;
                }
                Messages.Send(b, message);
            }
            s_behaviours.RemoveAll(b => b._destroyed);
        }

        //#######################
        //## DESTROY
        //#######################

        internal static void QueueDestroy(Object obj, float delay) {
            s_destroyQueue.Add(new KeyValuePair<Object, double>(obj, Time.s_time + delay));
        }

        private static void ProcessDestroyQueue() {
            List<KeyValuePair<Object, double>> due = s_destroyQueue.FindAll(e => e.Value <= Time.s_time + 1e-7);
            s_destroyQueue.RemoveAll(e => e.Value <= Time.s_time + 1e-7);
            foreach (KeyValuePair<Object, double> entry in due) {
                DestroyNow(entry.Key);
            }
        }

        internal static void DestroyNow(Object obj) {
            if (Object.IsNull(obj)) {
                return;
            }
            GameObject go = obj as GameObject;
            if (go != null) {
                DestroyGameObject(go);
                return;
            }
            Component c = obj as Component;
            if (c != null && !(c is Transform)) {
                DestroyComponent(c);
                c._gameObject._components.Remove(c);
                return;
            }
            obj._destroyed = true;
        }

        private static void DestroyGameObject(GameObject go) {
            bool wasActive = go.activeInHierarchy;
            // The object's own scripts get OnDestroy before its children are destroyed, as in Unity:
            // a script may still reach its children from OnDestroy.
            foreach (Component c in new List<Component>(go._components)) {
                DestroyComponent(c);
            }
            foreach (Transform child in new List<Transform>(go.transform._children)) {
                DestroyGameObject(child.gameObject);
            }
            Transform parent = go.transform._parent;
            if (parent != null) {
                parent._children.Remove(go.transform);
            } else if (go._scene != null) {
                go._scene.Roots.Remove(go);
            }
            go._destroyed = true;
        }

        private static void DestroyComponent(Component c) {
            if (c._destroyed) {
                return;
            }
            Behaviour b = c as Behaviour;
            if (b != null) {
                Deactivate(b, true);
                if (b._awoken) {
                    Messages.Send(b, Messages.OnDestroy);
                }
            }
            c._destroyed = true;
        }
    }
}
