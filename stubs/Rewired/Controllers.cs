// Stand-in for Rewired's controller types (Rewired), written for this project from the game's
// calls: ControllerType, Controller (its type), Joystick (one pad, without vibration) and
// ControllerMap (enabled state only).
namespace Rewired {
    public enum ControllerType {
        Keyboard,
        Mouse,
        Joystick,
        Custom
    }

    public abstract class Controller {
        private readonly ControllerType _type;

        internal Controller(ControllerType type) {
            _type = type;
        }

        public ControllerType type {
            get { return _type; }
        }
    }

    /// <summary>The keyboard and the mouse of the stand-in player.</summary>
    internal sealed class DeviceController : Controller {
        public DeviceController(ControllerType type) : base(type) {
        }
    }

    /// <summary>The one pad connected to the stand-in player; it has no vibration motor.</summary>
    public sealed class Joystick : Controller {
        internal static readonly Joystick Pad = new Joystick();

        private Joystick() : base(ControllerType.Joystick) {
        }

        public bool supportsVibration {
            get { return false; }
        }

        public int vibrationMotorCount {
            get { return 0; }
        }

        public void SetVibration(int motorIndex, float motorLevel, float duration) {
        }
    }

    public class ControllerMap {
        private readonly ControllerType _controllerType;
        private readonly int _categoryId;

        internal ControllerMap(ControllerType controllerType, int categoryId) {
            _controllerType = controllerType;
            _categoryId = categoryId;
        }

        internal ControllerType controllerType {
            get { return _controllerType; }
        }

        public int categoryId {
            get { return _categoryId; }
        }

        public bool enabled { get; set; } = true;

        /// <summary>Whether the map's element maps are enabled (kept as state only).</summary>
        internal bool _elementMapsEnabled = true;

        public void SetAllElementMapsEnabled(bool state) {
            _elementMapsEnabled = state;
        }
    }
}
