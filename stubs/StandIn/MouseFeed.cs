// Part of the stand-in for Unity, written for this project: the mouse that Input reads. The host
// feeds presses and releases; each takes effect at the start of a frame (one per frame, in order),
// and the "down" and "up" flags last that one frame, as a real mouse button's do.
using System.Collections.Generic;
using UnityEngine;

namespace StandIn {
    public static class MouseFeed {
        private struct Change {
            public bool Press;
            public Vector2 Position;
        }

        private static readonly Queue<Change> s_changes = new Queue<Change>();

        internal static Vector2 s_position;
        internal static bool s_held;
        internal static bool s_down;
        internal static bool s_up;

        static MouseFeed() {
            Engine.BeforeFrame += ApplyNext;
            Engine.EndFrame += ClearFrameFlags;
            Engine.Resetting += Reset;
        }

        /// <summary>Host-facing: the left button goes down at <paramref name="screenPoint"/> (pixels) from the next frame, and stays held.</summary>
        public static void Press(Vector2 screenPoint) {
            s_changes.Enqueue(new Change { Press = true, Position = screenPoint });
        }

        /// <summary>Host-facing: the left button goes up at the next frame (after any press still waiting).</summary>
        public static void Release() {
            s_changes.Enqueue(new Change { Press = false });
        }

        private static void ApplyNext() {
            if (s_changes.Count == 0) {
                return;
            }
            Change change = s_changes.Dequeue();
            if (change.Press) {
                s_position = change.Position;
                if (!s_held) {
                    s_held = true;
                    s_down = true;
                }
            } else if (s_held) {
                s_held = false;
                s_up = true;
            }
        }

        private static void ClearFrameFlags() {
            s_down = false;
            s_up = false;
        }

        private static void Reset() {
            s_changes.Clear();
            s_position = Vector2.zero;
            s_held = false;
            s_down = false;
            s_up = false;
        }
    }
}
