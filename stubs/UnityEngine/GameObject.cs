// Stand-in for Unity's UnityEngine.GameObject, written for this project from the game's calls.
using System;
using System.Collections.Generic;
using StandIn;
using UnityEngine.SceneManagement;

namespace UnityEngine {
    public sealed class GameObject : Object {
        internal readonly List<Component> _components = new List<Component>();
        internal Transform _transform;
        internal bool _activeSelf = true;
        internal SceneData _scene;
        internal bool _isPrefab;

        public int layer { get; set; }
        /// <summary>
        /// Any string is accepted here, while Unity throws when the tag is not defined in the
        /// project.
        /// </summary>
        public string tag { get; set; } = "Untagged";

        public GameObject() : this("New Game Object") {
        }

        public GameObject(string name) : this(name, Array.Empty<Type>()) {
        }

        public GameObject(string name, params Type[] components) {
            _name = name ?? "";
            bool isRect = Array.IndexOf(components, typeof(RectTransform)) >= 0;
            _transform = isRect ? new RectTransform() : new Transform();
            _transform._gameObject = this;
            _components.Add(_transform);
            Engine.RegisterGameObject(this);
            foreach (Type t in components) {
                if (t != typeof(RectTransform) && t != typeof(Transform)) {
                    AddComponent(t);
                }
            }
        }

        public GameObject gameObject {
            get { return this; }
        }

        public Transform transform {
            get { return _transform; }
        }

        public Scene scene {
            get {
                GameObject root = _transform.root.gameObject;
                return root._scene == null ? default(Scene) : new Scene(root._scene);
            }
        }

        public bool activeSelf {
            get { return _activeSelf; }
        }

        public bool activeInHierarchy {
            get {
                if (_destroyed || !_activeSelf) {
                    return false;
                }
                Transform parent = _transform._parent;
                return parent == null || parent.gameObject.activeInHierarchy;
            }
        }

        public void SetActive(bool value) {
            if (_activeSelf == value) {
                return;
            }
            List<GameObject> before = Engine.ActiveSubtree(this);
            _activeSelf = value;
            Engine.OnActivationChanged(this, before);
        }

        //## Components

        public T AddComponent<T>() where T : Component {
            return (T)AddComponent(typeof(T));
        }

        /// <summary>
        /// Attributes on the type, such as RequireComponent or DisallowMultipleComponent, are not
        /// checked, unlike Unity, which honours both when adding.
        /// </summary>
        public Component AddComponent(Type componentType) {
            Component c = (Component)Activator.CreateInstance(componentType, true);
            c._gameObject = this;
            _components.Add(c);
            Engine.OnComponentAdded(c);
            return c;
        }

        public T GetComponent<T>() {
            foreach (Component c in _components) {
                if (!c._destroyed && c is T t) {
                    return t;
                }
            }
            return default(T);
        }

        public Component GetComponent(Type type) {
            foreach (Component c in _components) {
                if (!c._destroyed && type.IsInstanceOfType(c)) {
                    return c;
                }
            }
            return null;
        }

        public T[] GetComponents<T>() {
            List<T> result = new List<T>();
            foreach (Component c in _components) {
                if (!c._destroyed && c is T t) {
                    result.Add(t);
                }
            }
            return result.ToArray();
        }

        public T GetComponentInChildren<T>() {
            return GetComponentInChildren<T>(false);
        }

        public T GetComponentInChildren<T>(bool includeInactive) {
            if (!includeInactive && !activeInHierarchy) {
                return default(T);
            }
            T own = GetComponent<T>();
            if (own != null) {
                return own;
            }
            foreach (Transform child in _transform._children) {
                T found = child.gameObject.GetComponentInChildren<T>(includeInactive);
                if (found != null) {
                    return found;
                }
            }
            return default(T);
        }

        public T[] GetComponentsInChildren<T>() {
            return GetComponentsInChildren<T>(false);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive) {
            List<T> result = new List<T>();
            CollectInChildren(result, includeInactive);
            return result.ToArray();
        }

        private void CollectInChildren<T>(List<T> result, bool includeInactive) {
            if (!includeInactive && !activeInHierarchy) {
                return;
            }
            result.AddRange(GetComponents<T>());
            foreach (Transform child in _transform._children) {
                child.gameObject.CollectInChildren(result, includeInactive);
            }
        }

        public T GetComponentInParent<T>() {
            for (Transform t = _transform; t != null; t = t._parent) {
                if (!t.gameObject.activeInHierarchy) {
                    continue;
                }
                T found = t.gameObject.GetComponent<T>();
                if (found != null) {
                    return found;
                }
            }
            return default(T);
        }

        //## Find

        /// <summary>Finds an active object by name in every loaded scene.</summary>
        public static GameObject Find(string name) {
            // Only whole names are compared, so a name containing '/' is not followed as a path
            // through the hierarchy, as Unity does.
            foreach (GameObject root in Engine.LoadedRoots()) {
                GameObject found = FindIn(root, name);
                if (found != null) {
                    return found;
                }
            }
            return null;
        }

        private static GameObject FindIn(GameObject go, string name) {
            if (!go.activeInHierarchy) {
                return null;
            }
            if (go.name == name) {
                return go;
            }
            foreach (Transform child in go._transform._children) {
                GameObject found = FindIn(child.gameObject, name);
                if (found != null) {
                    return found;
                }
            }
            return null;
        }
    }
}
