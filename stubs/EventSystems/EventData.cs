// Stand-in for Unity UI's event payloads (UnityEngine.EventSystems: AbstractEventData,
// BaseEventData, AxisEventData, PointerEventData, MoveDirection), written for this project from
// the game's calls.
namespace UnityEngine.EventSystems {
    public enum MoveDirection {
        Left,
        Up,
        Right,
        Down,
        None
    }

    public abstract class AbstractEventData {
        private bool _used;

        public virtual bool used {
            get { return _used; }
        }

        /// <summary>Marks the event as handled.</summary>
        public virtual void Use() {
            _used = true;
        }
    }

    public class BaseEventData : AbstractEventData {
        private readonly EventSystem _eventSystem;

        public BaseEventData(EventSystem eventSystem) {
            _eventSystem = eventSystem;
        }

        /// <summary>The EventSystem that sends this event.</summary>
        internal EventSystem eventSystem {
            get { return _eventSystem; }
        }
    }

    /// <summary>A navigation move: its direction and its input vector.</summary>
    public class AxisEventData : BaseEventData {
        public AxisEventData(EventSystem eventSystem) : base(eventSystem) {
            moveDir = MoveDirection.None;
            moveVector = Vector2.zero;
        }

        public MoveDirection moveDir { get; set; }
        public Vector2 moveVector { get; set; }
    }

    public class PointerEventData : BaseEventData {
        public enum InputButton {
            Left,
            Right,
            Middle
        }

        public PointerEventData(EventSystem eventSystem) : base(eventSystem) {
            button = InputButton.Left;
        }

        public InputButton button { get; set; }
    }
}
