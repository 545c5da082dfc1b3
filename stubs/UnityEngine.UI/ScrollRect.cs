// Stand-in for Unity UI's UnityEngine.UI.ScrollRect, written for this project from the game's
// calls: the normalized scroll position (setting a new one raises onValueChanged with it) and the
// velocity, kept as state. Nothing scrolls by itself: velocity only changes when set or stopped.
// The content's size is the count of active layout elements below the scroll rect: when it changes
// (a list grown by an item), the next LateUpdate raises onValueChanged at the same position.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI {
    public class ScrollRect : UIBehaviour {
        [Serializable]
        public class ScrollRectEvent : UnityEvent<Vector2> {
        }

        // Content at its start: left for horizontal scrolling, top for vertical.
        private Vector2 _normalizedPosition = new Vector2(0f, 1f);
        private ScrollRectEvent _onValueChanged = new ScrollRectEvent();
        // The content's size at the last LateUpdate; -1 before the first.
        private int _contentSize = -1;

        public ScrollRectEvent onValueChanged {
            get { return _onValueChanged; }
            set { _onValueChanged = value; }
        }

        public Vector2 velocity { get; set; }

        public Vector2 normalizedPosition {
            get { return _normalizedPosition; }
            set {
                if (value == _normalizedPosition) {
                    return;
                }
                _normalizedPosition = value;
                _onValueChanged.Invoke(value);
            }
        }

        public float horizontalNormalizedPosition {
            get { return _normalizedPosition.x; }
            set { normalizedPosition = new Vector2(value, _normalizedPosition.y); }
        }

        protected virtual void LateUpdate() {
            int size = GetComponentsInChildren<LayoutElement>().Length;
            if (_contentSize >= 0 && size != _contentSize) {
                _onValueChanged.Invoke(_normalizedPosition);
            }
            _contentSize = size;
        }

        public virtual void StopMovement() {
            velocity = Vector2.zero;
        }

        public virtual void OnBeginDrag(PointerEventData eventData) {
        }

        public virtual void OnEndDrag(PointerEventData eventData) {
        }
    }
}
