// Stand-in for Unity UI's legacy UnityEngine.UI.Text, written for this project from the game's
// calls: the text, font and font size, kept as state.
namespace UnityEngine.UI {
    public class Text : MaskableGraphic {
        public string text { get; set; } = "";
        public Font font { get; set; }
        public int fontSize { get; set; } = 14;
    }
}
