// Stand-in for Rewired's Rewired.Integration.UnityUI.RewiredStandaloneInputModule, written for this
// project from the game's calls: the EventSystem's input module. As Rewired's module does, it reads
// the player's UI actions by name: UIHorizontal and UIVertical send a move in their direction to
// the selected object, UISubmit a submit (no game class handles a cancel event: the game reads
// UICancel itself). The game reads the navigation repeat rate.
using UnityEngine.EventSystems;

namespace Rewired.Integration.UnityUI {
    public class RewiredStandaloneInputModule : BaseInputModule {
        private const string HorizontalAxis = "UIHorizontal";
        private const string VerticalAxis = "UIVertical";
        private const string SubmitButton = "UISubmit";

        /// <summary>Navigation moves repeated per second while held (InGameNavigationController divides by it).</summary>
        public float inputActionsPerSecond { get; set; } = 10f;

        /// <summary>A move where the larger axis points, else a submit when its button is down.</summary>
        public override void Process() {
            EventSystem eventSystem = GetComponent<EventSystem>();
            Player player = ReInput.players.GetPlayer(0);
            float x = player.GetAxis(HorizontalAxis);
            float y = player.GetAxis(VerticalAxis);
            if (x != 0f || y != 0f) {
                if (System.Math.Abs(x) > System.Math.Abs(y)) {
                    eventSystem.SendMove(x > 0f ? MoveDirection.Right : MoveDirection.Left);
                } else {
                    eventSystem.SendMove(y > 0f ? MoveDirection.Up : MoveDirection.Down);
                }
            } else if (player.GetButtonDown(SubmitButton)) {
                eventSystem.SendSubmit();
            }
        }
    }
}
