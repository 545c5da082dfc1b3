// Stand-in for Unity's UnityEngine.Vector4, written for this project from the game's calls.
namespace UnityEngine {
    public struct Vector4 {
        public float x;
        public float y;
        public float z;
        public float w;

        public Vector4(float x, float y, float z, float w) {
            this.x = x;
            this.y = y;
            this.z = z;
            this.w = w;
        }

        public static Vector4 operator *(Vector4 a, float d) {
            return new Vector4(a.x * d, a.y * d, a.z * d, a.w * d);
        }
    }
}
