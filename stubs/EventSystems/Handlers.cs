// Stand-in for Unity UI's event handler interfaces (UnityEngine.EventSystems), written for this
// project: the ones the game implements, and the pointer ones the stand-in buttons receive.
namespace UnityEngine.EventSystems {
    public interface ISelectHandler {
        void OnSelect(BaseEventData eventData);
    }

    public interface IDeselectHandler {
        void OnDeselect(BaseEventData eventData);
    }

    public interface IMoveHandler {
        void OnMove(AxisEventData eventData);
    }

    public interface ISubmitHandler {
        void OnSubmit(BaseEventData eventData);
    }

    public interface IPointerDownHandler {
        void OnPointerDown(PointerEventData eventData);
    }

    public interface IPointerUpHandler {
        void OnPointerUp(PointerEventData eventData);
    }

    public interface IPointerClickHandler {
        void OnPointerClick(PointerEventData eventData);
    }
}
