// Stand-in for Rewired's Player and its controller and map helpers (Rewired), written for this
// project from the game's calls. The buttons and axes read the actions the host feeds through
// StandIn.ActionFeed. Map enabling is kept as state only: to keep things simple, a fed action
// counts whatever maps are enabled.
using System.Collections.Generic;
using StandIn;

namespace Rewired {
    public class Player {
        private readonly ControllerHelper _controllers = new ControllerHelper();

        internal Player() {
        }

        public ControllerHelper controllers {
            get { return _controllers; }
        }

        public bool GetButton(int actionId) {
            return ActionFeed.IsHeld(actionId);
        }

        public bool GetButtonDown(int actionId) {
            return ActionFeed.IsHeld(actionId);
        }

        public bool GetButtonUp(int actionId) {
            return ActionFeed.IsReleased(actionId);
        }

        public float GetAxis(int actionId) {
            return ActionFeed.Axis(actionId);
        }

        /// <summary>By the action's name, as Rewired's UI input module reads them.</summary>
        public bool GetButtonDown(string actionName) {
            return GetButtonDown(ActionFeed.ActionId(actionName));
        }

        public float GetAxis(string actionName) {
            return GetAxis(ActionFeed.ActionId(actionName));
        }

        public sealed class ControllerHelper {
            private static readonly IList<Joystick> s_joysticks = new List<Joystick> { Joystick.Pad }.AsReadOnly();
            private readonly MapHelper _maps = new MapHelper();

            internal ControllerHelper() {
            }

            public MapHelper maps {
                get { return _maps; }
            }

            /// <summary>One pad is connected: the host feeds its axes and buttons as actions (see StandIn.ActionFeed).</summary>
            public int joystickCount {
                get { return s_joysticks.Count; }
            }

            public IList<Joystick> Joysticks {
                get { return s_joysticks; }
            }

            /// <summary>The keyboard after a fed action, the mouse otherwise (see StandIn.ActionFeed).</summary>
            public Controller GetLastActiveController() {
                return ActionFeed.LastActiveController;
            }

            /// <summary>The maps of the keyboard and the mouse, one per category named so far, with their enabled state.</summary>
            public sealed class MapHelper {
                private static readonly ControllerType[] s_devices = { ControllerType.Keyboard, ControllerType.Mouse };
                private readonly List<ControllerMap> _maps = new List<ControllerMap>();

                internal MapHelper() {
                }

                public void SetMapsEnabled(bool state, int categoryId) {
                    foreach (ControllerType device in s_devices) {
                        ControllerMap map = _maps.Find(m => m.controllerType == device && m.categoryId == categoryId);
                        if (map == null) {
                            map = new ControllerMap(device, categoryId);
                            _maps.Add(map);
                        }
                        map.enabled = state;
                    }
                }

                public void SetAllMapsEnabled(bool state) {
                    foreach (ControllerMap map in _maps) {
                        map.enabled = state;
                    }
                }

                public IList<ControllerMap> GetAllMaps(ControllerType controllerType) {
                    return _maps.FindAll(m => m.controllerType == controllerType);
                }

                internal void Clear() {
                    _maps.Clear();
                }
            }
        }
    }
}
