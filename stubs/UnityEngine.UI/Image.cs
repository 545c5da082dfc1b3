// Stand-in for Unity UI's UnityEngine.UI.Image and RawImage, written for this project from the
// game's calls: the sprite or texture shown, kept as state.
namespace UnityEngine.UI {
    public class Image : MaskableGraphic {
        public Sprite sprite { get; set; }
    }

    public class RawImage : MaskableGraphic {
        public Texture texture { get; set; }
    }
}
