// Stand-in for Unity's inspector and component attributes, written for this project from the
// game's uses. They only need to exist; SerializeField also marks what StandIn.Serialization fills.
using System;

namespace UnityEngine {
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute {
    }

    public abstract class PropertyAttribute : Attribute {
    }

    public class HeaderAttribute : PropertyAttribute {
        public readonly string header;

        public HeaderAttribute(string header) {
            this.header = header;
        }
    }

    public class SpaceAttribute : PropertyAttribute {
        public readonly float height;

        public SpaceAttribute() {
        }

        public SpaceAttribute(float height) {
            this.height = height;
        }
    }

    public class TooltipAttribute : PropertyAttribute {
        public readonly string tooltip;

        public TooltipAttribute(string tooltip) {
            this.tooltip = tooltip;
        }
    }

    public sealed class RangeAttribute : PropertyAttribute {
        public readonly float min;
        public readonly float max;

        public RangeAttribute(float min, float max) {
            this.min = min;
            this.max = max;
        }
    }

    public sealed class HideInInspector : Attribute {
    }

    public sealed class CreateAssetMenuAttribute : Attribute {
        public string fileName { get; set; }
        public string menuName { get; set; }
    }

    public sealed class DisallowMultipleComponent : Attribute {
    }

    public sealed class ExecuteInEditMode : Attribute {
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute {
        /// <summary>
        /// The required type is discarded, so adding this component adds nothing else, unlike
        /// Unity, which adds the required component along with it.
        /// </summary>
        public RequireComponent(Type requiredComponent) {
        }
    }

    public sealed class AddComponentMenu : Attribute {
        public AddComponentMenu(string menuName) {
        }
    }
}
