// Stand-in for Unity's UnityEngine.Font, CharacterInfo and GUI, written for this project from the
// game's calls. No glyphs exist: a character's advance is estimated as half the font size.
namespace UnityEngine {
    public struct CharacterInfo {
        public int advance { get; set; }
    }

    public class Font : Object {
        public bool GetCharacterInfo(char ch, out CharacterInfo info, int size) {
            info = new CharacterInfo { advance = Mathf.RoundToInt(size * 0.5f) };
            return true;
        }
    }

    public class GUI {
        // The debug overlay is not drawn.
        public static void Label(Rect position, string text) {
        }
    }
}
