// Stand-in for Unity Vector Graphics' Unity.VectorGraphics.SVGImage, written for this project from
// the game's calls: a UI graphic whose colour is faded; nothing is drawn.
using UnityEngine.UI;

namespace Unity.VectorGraphics {
    public class SVGImage : MaskableGraphic {
    }
}
