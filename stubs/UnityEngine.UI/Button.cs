// Stand-in for Unity UI's UnityEngine.UI.Button, written for this project from the game's calls:
// onClick is invoked on a left click or a submit while the button is active and interactable.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI {
    public class Button : Selectable, IPointerClickHandler, ISubmitHandler {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent {
        }

        private ButtonClickedEvent _onClick = new ButtonClickedEvent();

        public ButtonClickedEvent onClick {
            get { return _onClick; }
            set { _onClick = value; }
        }

        public virtual void OnPointerClick(PointerEventData eventData) {
            if (eventData.button != PointerEventData.InputButton.Left) {
                return;
            }
            Press();
        }

        public virtual void OnSubmit(BaseEventData eventData) {
            Press();
        }

        private void Press() {
            if (!IsActive() || !IsInteractable()) {
                return;
            }
            _onClick.Invoke();
        }
    }
}
