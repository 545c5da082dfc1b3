// Stand-in for Unity's UnityEngine.Input, Touch and TouchPhase, written for this project from the
// game's calls: a desktop mouse fed by the host through StandIn.MouseFeed; no touches, no wheel.
using System;
using StandIn;

namespace UnityEngine {
    public enum TouchPhase {
        Moved = 1,
        Ended = 3
    }

    public struct Touch {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    public class Input {
        /// <summary>The pointer in screen pixels, origin bottom left.</summary>
        public static Vector3 mousePosition {
            get { return MouseFeed.s_position; }
        }

        // The host feeds no wheel.
        public static Vector2 mouseScrollDelta {
            get { return Vector2.zero; }
        }

        public static int touchCount {
            get { return 0; }
        }

        public static bool GetMouseButtonDown(int button) {
            return button == 0 && MouseFeed.s_down;
        }

        public static bool GetMouseButton(int button) {
            return button == 0 && MouseFeed.s_held;
        }

        public static bool GetMouseButtonUp(int button) {
            return button == 0 && MouseFeed.s_up;
        }

        /// <summary>"Mouse ScrollWheel" (the only axis the game reads) stays at 0.</summary>
        public static float GetAxis(string axisName) {
            return 0f;
        }

        public static Touch GetTouch(int index) {
            throw new ArgumentException("Index out of bounds.");
        }
    }
}
