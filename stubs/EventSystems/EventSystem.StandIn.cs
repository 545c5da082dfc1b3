// Part of the stand-in for Unity UI's EventSystem, written for this project: what the input module
// does on a navigation input, for the host to call in place of keyboard and pad.
namespace UnityEngine.EventSystems {
    public partial class EventSystem {
        /// <summary>Host: sends a move in a direction to the selected object's IMoveHandlers.</summary>
        public void SendMove(MoveDirection direction) {
            if (!sendNavigationEvents) {
                return;
            }
            AxisEventData data = new AxisEventData(this);
            data.moveDir = direction;
            data.moveVector = MoveVector(direction);
            Execute<IMoveHandler>(_selected, h => h.OnMove(data));
        }

        /// <summary>Host: sends a submit to the selected object's ISubmitHandlers.</summary>
        public void SendSubmit() {
            if (!sendNavigationEvents) {
                return;
            }
            BaseEventData data = new BaseEventData(this);
            Execute<ISubmitHandler>(_selected, h => h.OnSubmit(data));
        }

        private static Vector2 MoveVector(MoveDirection direction) {
            switch (direction) {
                case MoveDirection.Left: return new Vector2(-1f, 0f);
                case MoveDirection.Right: return new Vector2(1f, 0f);
                case MoveDirection.Up: return new Vector2(0f, 1f);
                case MoveDirection.Down: return new Vector2(0f, -1f);
                default: return Vector2.zero;
            }
        }
    }
}
