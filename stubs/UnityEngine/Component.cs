// Stand-in for Unity's UnityEngine.Component, Behaviour and MonoBehaviour, written for this project
// from the game's calls. The messages (Awake, Start, Update, ...) are sent by StandIn.Engine.
using System.Collections;
using StandIn;

namespace UnityEngine {
    public class Component : Object {
        internal GameObject _gameObject;
        internal bool _pendingLoad;

        public GameObject gameObject {
            get { return _gameObject; }
        }

        public Transform transform {
            get { return _gameObject._transform; }
        }

        /// <summary>
        /// Unlike Unity, where a component's name is always its game object's name, a component
        /// here that has no game object reads and writes the name it holds itself.
        /// </summary>
        public override string name {
            get { return _gameObject != null ? _gameObject.name : base.name; }
            set {
                if (_gameObject != null) {
                    _gameObject.name = value;
                } else {
                    base.name = value;
                }
            }
        }

        public string tag {
            get { return _gameObject.tag; }
            set { _gameObject.tag = value; }
        }

        public T GetComponent<T>() {
            return _gameObject.GetComponent<T>();
        }

        public Component GetComponent(System.Type type) {
            return _gameObject.GetComponent(type);
        }

        public T[] GetComponents<T>() {
            return _gameObject.GetComponents<T>();
        }

        public T GetComponentInChildren<T>() {
            return _gameObject.GetComponentInChildren<T>();
        }

        public T GetComponentInChildren<T>(bool includeInactive) {
            return _gameObject.GetComponentInChildren<T>(includeInactive);
        }

        public T[] GetComponentsInChildren<T>() {
            return _gameObject.GetComponentsInChildren<T>();
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive) {
            return _gameObject.GetComponentsInChildren<T>(includeInactive);
        }

        public T GetComponentInParent<T>() {
            return _gameObject.GetComponentInParent<T>();
        }
    }

    public class Behaviour : Component {
        internal bool _enabled = true;
        internal bool _awoken;
        internal bool _onEnableCalled;
        internal bool _started;

        public bool enabled {
            get { return _enabled; }
            set {
                if (_enabled == value) {
                    return;
                }
                _enabled = value;
                Engine.OnEnabledChanged(this);
            }
        }

        public bool isActiveAndEnabled {
            get { return _enabled && _gameObject != null && _gameObject.activeInHierarchy; }
        }
    }

    public class MonoBehaviour : Behaviour {
        public Coroutine StartCoroutine(IEnumerator routine) {
            return Coroutines.Start(this, routine);
        }

        public void StopCoroutine(Coroutine routine) {
            Coroutines.Stop(routine);
        }
    }
}
