// Stand-in for Unity's UnityEngine.Color32, written for this project from the game's calls.
namespace UnityEngine {
    public struct Color32 {
        public byte r;
        public byte g;
        public byte b;
        public byte a;

        // Each channel clamped to [0, 1], times 255, rounded.
        public static implicit operator Color32(Color c) {
            Color32 result;
            result.r = ToByte(c.r);
            result.g = ToByte(c.g);
            result.b = ToByte(c.b);
            result.a = ToByte(c.a);
            return result;
        }

        private static byte ToByte(float channel) {
            return (byte)Mathf.RoundToInt(Mathf.Clamp01(channel) * 255f);
        }
    }
}
