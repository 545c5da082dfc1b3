// Part of the stand-in for Rewired, written for this project: the host feeds the player's actions
// here in place of a keyboard or pad. An action pressed between two frames is down and held during
// the next frame (GetButtonDown, GetButton, GetAxis = 1) and released the frame after (GetButtonUp).
using System.Collections.Generic;
using Rewired;

namespace StandIn {
    public static class ActionFeed {
        private static readonly HashSet<int> s_queued = new HashSet<int>();
        private static readonly HashSet<int> s_held = new HashSet<int>();
        private static readonly HashSet<int> s_released = new HashSet<int>();
        private static readonly HashSet<int> s_heldLastFrame = new HashSet<int>();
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

        /// <summary>Presses the action (a RewiredConsts.Action id) for the next frame; the keyboard becomes the last active controller.</summary>
        public static void Press(int actionId) {
            s_queued.Add(actionId);
            s_keyboardActive = true;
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
        }

        private static void OnEndFrame() {
            s_heldLastFrame.UnionWith(s_held);
            s_held.Clear();
            s_released.Clear();
        }

        private static void Clear() {
            s_queued.Clear();
            s_held.Clear();
            s_released.Clear();
            s_heldLastFrame.Clear();
            s_keyboardActive = false;
        }
    }
}
