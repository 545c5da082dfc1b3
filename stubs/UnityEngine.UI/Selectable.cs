// Stand-in for Unity UI's UnityEngine.UI.Selectable and Navigation, written for this project from
// the game's calls: interactable, selection through the EventSystem, and navigation to the next
// selectable up, down, left or right (explicit targets, or the nearest one in that direction).
using System;
using System.Collections.Generic;
using StandIn;
using UnityEngine.EventSystems;

namespace UnityEngine.UI {
    [Serializable]
    public struct Navigation {
        [Flags]
        public enum Mode {
            None = 0,
            Horizontal = 1,
            Vertical = 2,
            Automatic = 3,
            Explicit = 4
        }

        public Mode mode { get; set; }
        public Selectable selectOnUp { get; set; }
        public Selectable selectOnDown { get; set; }
        public Selectable selectOnLeft { get; set; }
        public Selectable selectOnRight { get; set; }

        public static Navigation defaultNavigation {
            get {
                Navigation navigation = new Navigation();
                navigation.mode = Mode.Automatic;
                return navigation;
            }
        }
    }

    public class Selectable : UIBehaviour, IMoveHandler, IPointerDownHandler, IPointerUpHandler, ISelectHandler, IDeselectHandler {
        // Every enabled Selectable on an active object: the candidates of automatic navigation
        // (blank placeholders left out).
        private static readonly List<Selectable> s_enabled = new List<Selectable>();

        private bool _interactable = true;
        private Navigation _navigation = Navigation.defaultNavigation;

        static Selectable() {
            Engine.Resetting += () => s_enabled.Clear();
        }

        /// <summary>Turning it off while selected clears the selection.</summary>
        public bool interactable {
            get { return _interactable; }
            set {
                if (_interactable == value) {
                    return;
                }
                _interactable = value;
                EventSystem eventSystem = EventSystem.current;
                if (!value && eventSystem != null && eventSystem.currentSelectedGameObject == gameObject) {
                    eventSystem.SetSelectedGameObject(null);
                }
            }
        }

        public Navigation navigation {
            get { return _navigation; }
            set { _navigation = value; }
        }

        public virtual bool IsInteractable() {
            return _interactable;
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

        /// <summary>Makes this the EventSystem's selected object.</summary>
        public virtual void Select() {
            EventSystem eventSystem = EventSystem.current;
            if (eventSystem == null || eventSystem.alreadySelecting) {
                return;
            }
            eventSystem.SetSelectedGameObject(gameObject);
        }

        //## Navigation

        public virtual Selectable FindSelectableOnUp() {
            return FindSelectableTowards(_navigation.selectOnUp, Navigation.Mode.Vertical, new Vector3(0f, 1f, 0f));
        }

        public virtual Selectable FindSelectableOnDown() {
            return FindSelectableTowards(_navigation.selectOnDown, Navigation.Mode.Vertical, new Vector3(0f, -1f, 0f));
        }

        public virtual Selectable FindSelectableOnLeft() {
            return FindSelectableTowards(_navigation.selectOnLeft, Navigation.Mode.Horizontal, new Vector3(-1f, 0f, 0f));
        }

        public virtual Selectable FindSelectableOnRight() {
            return FindSelectableTowards(_navigation.selectOnRight, Navigation.Mode.Horizontal, new Vector3(1f, 0f, 0f));
        }

        // Explicit mode: the set target. A mode allowing this axis: the nearest selectable in the
        // direction. Otherwise none.
        private Selectable FindSelectableTowards(Selectable explicitTarget, Navigation.Mode axis, Vector3 localDirection) {
            if (_navigation.mode == Navigation.Mode.Explicit) {
                return explicitTarget;
            }
            if ((_navigation.mode & axis) == 0) {
                return null;
            }
            return FindSelectable(transform.rotation * localDirection);
        }

        /// <summary>
        /// The active, interactable, navigable selectable that is most in the direction and
        /// closest: the best dot(direction, offset) / distance², from world positions.
        /// </summary>
        private Selectable FindSelectable(Vector3 direction) {
            direction = direction.normalized;
            Vector3 from = transform.position;
            float bestScore = 0f;
            Selectable best = null;
            foreach (Selectable candidate in s_enabled) {
                if (candidate == this || !candidate.IsInteractable() || candidate._navigation.mode == Navigation.Mode.None
                    || candidate.gameObject._isPlaceholder) {
                    continue;
                }
                Vector3 offset = candidate.transform.position - from;
                float dot = Vector3.Dot(direction, offset);
                if (dot <= 0f) {
                    continue;
                }
                float score = dot / offset.sqrMagnitude;
                if (score > bestScore) {
                    bestScore = score;
                    best = candidate;
                }
            }
            return best;
        }

        //## Events

        /// <summary>A move selects the selectable found in its direction, if any.</summary>
        public virtual void OnMove(AxisEventData eventData) {
            switch (eventData.moveDir) {
                case MoveDirection.Up:
                    Navigate(eventData, FindSelectableOnUp());
                    break;
                case MoveDirection.Down:
                    Navigate(eventData, FindSelectableOnDown());
                    break;
                case MoveDirection.Left:
                    Navigate(eventData, FindSelectableOnLeft());
                    break;
                case MoveDirection.Right:
                    Navigate(eventData, FindSelectableOnRight());
                    break;
            }
        }

        private static void Navigate(AxisEventData eventData, Selectable target) {
            if (target == null || !target.IsActive()) {
                return;
            }
            EventSystem eventSystem = eventData.eventSystem ?? EventSystem.current;
            if (eventSystem != null) {
                eventSystem.SetSelectedGameObject(target.gameObject, eventData);
            }
        }

        /// <summary>A left press selects an interactable, navigable selectable.</summary>
        public virtual void OnPointerDown(PointerEventData eventData) {
            if (eventData.button != PointerEventData.InputButton.Left) {
                return;
            }
            EventSystem eventSystem = EventSystem.current;
            if (IsInteractable() && _navigation.mode != Navigation.Mode.None && eventSystem != null) {
                eventSystem.SetSelectedGameObject(gameObject, eventData);
            }
        }

        public virtual void OnPointerUp(PointerEventData eventData) {
        }

        // Selection only changes how a selectable looks.
        public virtual void OnSelect(BaseEventData eventData) {
        }

        public virtual void OnDeselect(BaseEventData eventData) {
        }
    }
}
