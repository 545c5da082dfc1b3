// Stand-in for Unity's UnityEngine.Quaternion, written for this project from the game's calls.
using System;

namespace UnityEngine {
    public struct Quaternion {
        public float x;
        public float y;
        public float z;
        public float w;

        private Quaternion(float x, float y, float z, float w) {
            this.x = x;
            this.y = y;
            this.z = z;
            this.w = w;
        }

        public static Quaternion identity {
            get { return new Quaternion(0f, 0f, 0f, 1f); }
        }

        // Angles in degrees. Applied around z first, then x, then y.
        public static Quaternion Euler(float x, float y, float z) {
            return AxisRotation(0f, 1f, 0f, y) * AxisRotation(1f, 0f, 0f, x) * AxisRotation(0f, 0f, 1f, z);
        }

        // The angles (degrees, each in [0, 360)) that Euler turns back into this rotation.
        public Vector3 eulerAngles {
            get {
                // Entries of the rotation matrix, row then column.
                float m02 = 2f * (x * z + w * y);
                float m10 = 2f * (x * y + w * z);
                float m11 = 1f - 2f * (x * x + z * z);
                float m12 = 2f * (y * z - w * x);
                float m22 = 1f - 2f * (x * x + y * y);
                float m00 = 1f - 2f * (y * y + z * z);
                float m20 = 2f * (x * z - w * y);

                double sinX = Math.Clamp(-m12, -1f, 1f);
                double angleX = Math.Asin(sinX);
                double angleY;
                double angleZ;
                if (Math.Abs(sinX) < 0.9999995) {
                    angleY = Math.Atan2(m02, m22);
                    angleZ = Math.Atan2(m10, m11);
                } else {
                    // Looking straight up or down: y and z turn about the same axis, put it all in y.
                    angleY = Math.Atan2(-m20, m00);
                    angleZ = 0.0;
                }
                return new Vector3(ToDegrees360(angleX), ToDegrees360(angleY), ToDegrees360(angleZ));
            }
        }

        // Unit quaternions are assumed; the inverse of one is its conjugate.
        public static Quaternion Inverse(Quaternion rotation) {
            return new Quaternion(-rotation.x, -rotation.y, -rotation.z, rotation.w);
        }

        // lhs * rhs rotates by rhs first, then by lhs.
        public static Quaternion operator *(Quaternion lhs, Quaternion rhs) {
            return new Quaternion(
                lhs.w * rhs.x + lhs.x * rhs.w + lhs.y * rhs.z - lhs.z * rhs.y,
                lhs.w * rhs.y - lhs.x * rhs.z + lhs.y * rhs.w + lhs.z * rhs.x,
                lhs.w * rhs.z + lhs.x * rhs.y - lhs.y * rhs.x + lhs.z * rhs.w,
                lhs.w * rhs.w - lhs.x * rhs.x - lhs.y * rhs.y - lhs.z * rhs.z);
        }

        // Rotates the point.
        public static Vector3 operator *(Quaternion rotation, Vector3 point) {
            // v' = v + 2w (u x v) + 2 u x (u x v), where u is the vector part.
            float cx = rotation.y * point.z - rotation.z * point.y;
            float cy = rotation.z * point.x - rotation.x * point.z;
            float cz = rotation.x * point.y - rotation.y * point.x;
            float ccx = rotation.y * cz - rotation.z * cy;
            float ccy = rotation.z * cx - rotation.x * cz;
            float ccz = rotation.x * cy - rotation.y * cx;
            return new Vector3(
                point.x + 2f * (rotation.w * cx + ccx),
                point.y + 2f * (rotation.w * cy + ccy),
                point.z + 2f * (rotation.w * cz + ccz));
        }

        private static Quaternion AxisRotation(float ax, float ay, float az, float degrees) {
            double half = degrees * Math.PI / 360.0;
            float s = (float)Math.Sin(half);
            return new Quaternion(ax * s, ay * s, az * s, (float)Math.Cos(half));
        }

        private static float ToDegrees360(double radians) {
            double degrees = radians * 180.0 / Math.PI;
            degrees %= 360.0;
            if (degrees < 0.0) {
                degrees += 360.0;
            }
            float result = (float)degrees;
            return result >= 360f ? 0f : result;
        }
    }
}
