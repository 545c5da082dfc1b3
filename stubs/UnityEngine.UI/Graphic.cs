// Stand-in for Unity UI's UnityEngine.UI.Graphic and MaskableGraphic, written for this project from
// the game's calls: a colour and a material, kept as state. Nothing is drawn.
using StandIn;
using UnityEngine.EventSystems;

namespace UnityEngine.UI {
    public abstract class Graphic : UIBehaviour {
        // The material every graphic without its own uses, as UI's default canvas material.
        private static Material s_defaultMaterial;

        private Color _color = Color.white;
        private Material _material;

        static Graphic() {
            Engine.Resetting += () => s_defaultMaterial = null;
        }

        public virtual Color color {
            get { return _color; }
            set { _color = value; }
        }

        /// <summary>The graphic's own material, or the shared default one: never null.</summary>
        public virtual Material material {
            get {
                if (_material != null) {
                    return _material;
                }
                if (s_defaultMaterial == null) {
                    s_defaultMaterial = new Material();
                    s_defaultMaterial.name = "Default UI Material";
                }
                return s_defaultMaterial;
            }
            set { _material = value; }
        }
    }

    public abstract class MaskableGraphic : Graphic {
        /// <summary>The material used to draw: with no mask around, the base material itself.</summary>
        public virtual Material GetModifiedMaterial(Material baseMaterial) {
            return baseMaterial;
        }

        // UI rebuilds an enabled graphic's material through GetModifiedMaterial before drawing it;
        // the stand-in does it when the graphic is enabled (CustomMaterialImage makes its own
        // material there).
        protected override void OnEnable() {
            base.OnEnable();
            GetModifiedMaterial(material);
        }
    }
}
