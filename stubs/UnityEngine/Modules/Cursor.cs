// Stand-in for Unity's UnityEngine.Cursor and CursorMode, written for this project from the game's
// calls. There is no pointer to draw.
namespace UnityEngine {
    public enum CursorMode {
        ForceSoftware = 1
    }

    public class Cursor {
        public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode cursorMode) {
        }
    }
}
