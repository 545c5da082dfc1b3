// Stand-in for Unity UI's UnityEngine.EventSystems.EventSystem, written for this project from the
// game's calls: the current EventSystem, the selected object (SetSelectedGameObject sends
// OnDeselect to the old selection and OnSelect to the new one) and the current input module, which
// it has process the input each frame.
using System;
using System.Collections.Generic;
using StandIn;

namespace UnityEngine.EventSystems {
    public partial class EventSystem : UIBehaviour {
        // Enabled EventSystems in the order they were enabled; the last one is current.
        private static readonly List<EventSystem> s_enabled = new List<EventSystem>();

        private GameObject _selected;
        private bool _selecting;

        static EventSystem() {
            Engine.Resetting += () => s_enabled.Clear();
        }

        /// <summary>The enabled EventSystem most recently enabled.</summary>
        public static EventSystem current {
            get { return s_enabled.Count > 0 ? s_enabled[s_enabled.Count - 1] : null; }
        }

        /// <summary>Whether navigation (move, submit) is sent to the selected object.</summary>
        public bool sendNavigationEvents { get; set; } = true;

        public GameObject currentSelectedGameObject {
            get { return _selected; }
        }

        /// <summary>The first enabled input module on the EventSystem's object.</summary>
        public BaseInputModule currentInputModule {
            get {
                foreach (BaseInputModule module in GetComponents<BaseInputModule>()) {
                    if (module.enabled) {
                        return module;
                    }
                }
                return null;
            }
        }

        internal bool alreadySelecting {
            get { return _selecting; }
        }

        protected override void OnEnable() {
            base.OnEnable();
            s_enabled.Remove(this);
            s_enabled.Add(this);
        }

        protected override void OnDisable() {
            s_enabled.Remove(this);
            base.OnDisable();
        }

        /// <summary>The current EventSystem has its input module process the input, once a frame.</summary>
        protected virtual void Update() {
            BaseInputModule module = currentInputModule;
            if (current == this && module != null) {
                module.Process();
            }
        }

        public void SetSelectedGameObject(GameObject selected) {
            SetSelectedGameObject(selected, new BaseEventData(this));
        }

        /// <summary>
        /// Selects an object (null clears the selection): the old selection's IDeselectHandler
        /// components get OnDeselect, then the new one's ISelectHandler components get OnSelect.
        /// A selection asked for from inside one of those handlers is ignored, as in Unity.
        /// </summary>
        public void SetSelectedGameObject(GameObject selected, BaseEventData pointer) {
            if (_selecting) {
                Debug.LogWarning("Attempting to select " + selected + " while already selecting an object.");
                return;
            }
            _selecting = true;
            try {
                if (selected == _selected) {
                    return;
                }
                GameObject previous = _selected;
                Execute<IDeselectHandler>(previous, h => h.OnDeselect(pointer));
                _selected = selected;
                Execute<ISelectHandler>(selected, h => h.OnSelect(pointer));
            } finally {
                _selecting = false;
            }
        }

        /// <summary>No UI is under a pointer: the stand-in has no UI raycasting.</summary>
        public bool IsPointerOverGameObject() {
            return false;
        }

        /// <summary>
        /// Calls every handler of type T on the target, skipping disabled components; an exception
        /// in a handler is logged and the others still run.
        /// </summary>
        internal static void Execute<T>(GameObject target, Action<T> call) where T : class {
            if (target == null) {
                return;
            }
            foreach (T handler in target.GetComponents<T>()) {
                if (handler is Behaviour b && !b.isActiveAndEnabled) {
                    continue;
                }
                try {
                    call(handler);
                } catch (Exception e) {
                    Debug.LogException(e, target);
                }
            }
        }
    }
}
