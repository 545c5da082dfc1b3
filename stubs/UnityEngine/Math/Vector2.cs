// Stand-in for Unity's UnityEngine.Vector2, written for this project from the game's calls.
using System;

namespace UnityEngine {
    /// <summary>
    /// A 2D float vector with the arithmetic, length, dot, distance and Vector3 conversions the
    /// game uses; == treats vectors as equal when their squared difference is below 1e-5 * 1e-5 =
    /// 1e-10, while Equals and GetHashCode use the exact components.
    /// </summary>
    public struct Vector2 {
        public float x;
        public float y;

        public Vector2(float x, float y) {
            this.x = x;
            this.y = y;
        }

        public static Vector2 zero {
            get { return new Vector2(0f, 0f); }
        }

        public float sqrMagnitude {
            get { return x * x + y * y; }
        }

        public float magnitude {
            get { return (float)Math.Sqrt(x * x + y * y); }
        }

        public float SqrMagnitude() {
            return x * x + y * y;
        }

        public static float Distance(Vector2 a, Vector2 b) {
            return (a - b).magnitude;
        }

        public static float Dot(Vector2 a, Vector2 b) {
            return a.x * b.x + a.y * b.y;
        }

        public static Vector2 Scale(Vector2 a, Vector2 b) {
            return new Vector2(a.x * b.x, a.y * b.y);
        }

        public static Vector2 operator +(Vector2 a, Vector2 b) {
            return new Vector2(a.x + b.x, a.y + b.y);
        }

        public static Vector2 operator -(Vector2 a, Vector2 b) {
            return new Vector2(a.x - b.x, a.y - b.y);
        }

        public static Vector2 operator *(Vector2 a, float d) {
            return new Vector2(a.x * d, a.y * d);
        }

        public static Vector2 operator *(float d, Vector2 a) {
            return new Vector2(a.x * d, a.y * d);
        }

        public static Vector2 operator /(Vector2 a, float d) {
            return new Vector2(a.x / d, a.y / d);
        }

        // Approximate, as in Unity: equal when the difference is tiny.
        public static bool operator ==(Vector2 a, Vector2 b) {
            return (a - b).sqrMagnitude < 1e-5f * 1e-5f;
        }

        public static bool operator !=(Vector2 a, Vector2 b) {
            return !(a == b);
        }

        // Vector3 -> Vector2 drops z.
        public static implicit operator Vector2(Vector3 v) {
            return new Vector2(v.x, v.y);
        }

        // Vector2 -> Vector3 sets z to 0.
        public static implicit operator Vector3(Vector2 v) {
            return new Vector3(v.x, v.y, 0f);
        }

        // Exact comparison, for collections.
        public override bool Equals(object other) {
            if (!(other is Vector2)) {
                return false;
            }
            Vector2 v = (Vector2)other;
            return x.Equals(v.x) && y.Equals(v.y);
        }

        public override int GetHashCode() {
            return HashCode.Combine(x, y);
        }
    }
}
