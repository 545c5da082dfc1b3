// Part of the stand-in for Rewired, written for this project: the host feeds the player's actions
// here in place of a keyboard or pad. An action pressed between two frames is down and held during
// the next frame (GetButtonDown, GetButton, GetAxis = the value pressed, 1 or -1) and released the
// frame after (GetButtonUp). The host also registers the actions' names, by which Rewired's UI input
// module reads them.
using System.Collections.Generic;
using Rewired;

namespace StandIn {
    public static class ActionFeed {
        private static readonly HashSet<int> s_queued = new HashSet<int>();
        private static readonly HashSet<int> s_held = new HashSet<int>();
        private static readonly HashSet<int> s_released = new HashSet<int>();
        private static readonly HashSet<int> s_heldLastFrame = new HashSet<int>();
        private static readonly Dictionary<int, float> s_queuedAxes = new Dictionary<int, float>();
        private static readonly Dictionary<int, float> s_axes = new Dictionary<int, float>();
        private static readonly Dictionary<string, int> s_ids = new Dictionary<string, int>();
        private static readonly Controller s_keyboard = new DeviceController(ControllerType.Keyboard);
        private static readonly Controller s_mouse = new DeviceController(ControllerType.Mouse);
        private static bool s_keyboardActive;

        static ActionFeed() {
            Engine.BeforeFrame += OnBeforeFrame;
            Engine.EndFrame += OnEndFrame;
            Engine.Resetting += Clear;
        }

        //#######################
        //## HOST INTERFACE
        //#######################

        /// <summary>Presses the action (a RewiredConsts.Action id) for the next frame, its axis at axis; the keyboard becomes the last active controller.</summary>
        public static void Press(int actionId, float axis = 1f) {
            s_queued.Add(actionId);
            s_queuedAxes[actionId] = axis;
            s_keyboardActive = true;
        }

        /// <summary>Names an action (a RewiredConsts.Action name and id).</summary>
        public static void RegisterAction(string name, int actionId) {
            s_ids[name] = actionId;
        }

        /// <summary>Makes the mouse the last active controller again (the host calls it when it clicks or taps).</summary>
        public static void UseMouse() {
            s_keyboardActive = false;
        }

        //#######################
        //## PLAYER INTERFACE
        //#######################

        internal static bool IsHeld(int actionId) {
            return s_held.Contains(actionId);
        }

        internal static bool IsReleased(int actionId) {
            return s_released.Contains(actionId);
        }

        internal static float Axis(int actionId) {
            float axis;
            return s_axes.TryGetValue(actionId, out axis) ? axis : 0f;
        }

        /// <summary>The id of a registered action name, -1 for none.</summary>
        internal static int ActionId(string name) {
            int id;
            return s_ids.TryGetValue(name, out id) ? id : -1;
        }

        internal static Controller LastActiveController {
            get { return s_keyboardActive ? s_keyboard : s_mouse; }
        }

        //#######################
        //## FRAMES
        //#######################

        private static void OnBeforeFrame() {
            s_released.UnionWith(s_heldLastFrame);
            s_heldLastFrame.Clear();
            s_held.UnionWith(s_queued);
            s_queued.Clear();
            foreach (KeyValuePair<int, float> axis in s_queuedAxes) {
                s_axes[axis.Key] = axis.Value;
            }
            s_queuedAxes.Clear();
        }

        private static void OnEndFrame() {
            s_heldLastFrame.UnionWith(s_held);
            s_held.Clear();
            s_axes.Clear();
            s_released.Clear();
        }

        private static void Clear() {
            s_queued.Clear();
            s_held.Clear();
            s_released.Clear();
            s_heldLastFrame.Clear();
            s_queuedAxes.Clear();
            s_axes.Clear();
            s_keyboardActive = false;
        }
    }
}
