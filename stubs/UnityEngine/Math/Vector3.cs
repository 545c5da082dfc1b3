// Stand-in for Unity's UnityEngine.Vector3, written for this project from the game's calls.
using System;

namespace UnityEngine {
    /// <summary>
    /// A 3D float vector with the arithmetic, length, dot, distance and scale helpers the game
    /// uses. normalized divides by the length and falls back to zero at 1e-5 or shorter. == uses
    /// the same squared-difference tolerance of 1e-10 as Vector2, while Equals and GetHashCode
    /// compare exact components.
    /// </summary>
    public struct Vector3 {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z) {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        // z is 0.
        public Vector3(float x, float y) {
            this.x = x;
            this.y = y;
            this.z = 0f;
        }

        public static Vector3 zero {
            get { return new Vector3(0f, 0f, 0f); }
        }

        public static Vector3 one {
            get { return new Vector3(1f, 1f, 1f); }
        }

        public float sqrMagnitude {
            get { return x * x + y * y + z * z; }
        }

        public float magnitude {
            get { return (float)Math.Sqrt(x * x + y * y + z * z); }
        }

        // The same direction with length 1; zero when the vector is too short to normalize.
        public Vector3 normalized {
            get {
                float length = magnitude;
                if (length > 1e-5f) {
                    return this / length;
                }
                return zero;
            }
        }

        public static float Distance(Vector3 a, Vector3 b) {
            return (a - b).magnitude;
        }

        public static float Dot(Vector3 a, Vector3 b) {
            return a.x * b.x + a.y * b.y + a.z * b.z;
        }

        public static Vector3 Scale(Vector3 a, Vector3 b) {
            return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
        }

        // Multiplies this vector by scale, component by component.
        public void Scale(Vector3 scale) {
            x *= scale.x;
            y *= scale.y;
            z *= scale.z;
        }

        public static Vector3 operator +(Vector3 a, Vector3 b) {
            return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        }

        public static Vector3 operator -(Vector3 a, Vector3 b) {
            return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        }

        public static Vector3 operator -(Vector3 a) {
            return new Vector3(-a.x, -a.y, -a.z);
        }

        public static Vector3 operator *(Vector3 a, float d) {
            return new Vector3(a.x * d, a.y * d, a.z * d);
        }

        public static Vector3 operator *(float d, Vector3 a) {
            return new Vector3(a.x * d, a.y * d, a.z * d);
        }

        public static Vector3 operator /(Vector3 a, float d) {
            return new Vector3(a.x / d, a.y / d, a.z / d);
        }

        // Approximate, as in Unity: equal when the difference is tiny.
        public static bool operator ==(Vector3 a, Vector3 b) {
            return (a - b).sqrMagnitude < 1e-5f * 1e-5f;
        }

        public static bool operator !=(Vector3 a, Vector3 b) {
            return !(a == b);
        }

        // Exact comparison, for collections.
        public override bool Equals(object other) {
            if (!(other is Vector3)) {
                return false;
            }
            Vector3 v = (Vector3)other;
            return x.Equals(v.x) && y.Equals(v.y) && z.Equals(v.z);
        }

        public override int GetHashCode() {
            return HashCode.Combine(x, y, z);
        }
    }
}
