// Stand-in for TextMesh Pro's text components (TMPro: TMP_Text, TextMeshPro, TextMeshProUGUI),
// written for this project from the game's calls: the text, colour, alpha and number of visible
// characters, kept as state. Nothing is laid out or drawn.
using UnityEngine;
using UnityEngine.UI;

namespace TMPro {
    public abstract class TMP_Text : MaskableGraphic {
        private string _text = "";

        public string text {
            get { return _text; }
            set { _text = value; }
        }

        /// <summary>The alpha of the text's colour.</summary>
        public float alpha {
            get { return color.a; }
            set {
                Color c = color;
                c.a = value;
                color = c;
            }
        }

        /// <summary>How many characters are shown (typewriter effects); all of them by default.</summary>
        public int maxVisibleCharacters { get; set; } = 99999;
    }

    /// <summary>A text in the world (on a mesh).</summary>
    public class TextMeshPro : TMP_Text {
    }

    /// <summary>A text on a UI canvas.</summary>
    public class TextMeshProUGUI : TMP_Text {
    }
}
