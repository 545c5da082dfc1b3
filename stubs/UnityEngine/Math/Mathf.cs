// Stand-in for Unity's UnityEngine.Mathf, written for this project from the game's calls.
using System;

namespace UnityEngine {
    public struct Mathf {
        public const float Deg2Rad = (float)(Math.PI / 180.0);
        public const float NegativeInfinity = float.NegativeInfinity;

        public static float Abs(float f) {
            return Math.Abs(f);
        }

        public static int Abs(int value) {
            return Math.Abs(value);
        }

        public static float Min(float a, float b) {
            return a < b ? a : b;
        }

        public static float Max(float a, float b) {
            return a > b ? a : b;
        }

        public static float Clamp(float value, float min, float max) {
            if (value < min) {
                return min;
            }
            if (value > max) {
                return max;
            }
            return value;
        }

        public static int Clamp(int value, int min, int max) {
            if (value < min) {
                return min;
            }
            if (value > max) {
                return max;
            }
            return value;
        }

        public static float Clamp01(float value) {
            return Clamp(value, 0f, 1f);
        }

        // 0 when a == b, otherwise the position of value between a and b, clamped to [0, 1].
        public static float InverseLerp(float a, float b, float value) {
            if (a == b) {
                return 0f;
            }
            return Clamp01((value - a) / (b - a));
        }

        public static int FloorToInt(float f) {
            return (int)Math.Floor(f);
        }

        // Math.Round rounds half to even, as Unity does (2.5 -> 2, 3.5 -> 4).
        public static int RoundToInt(float f) {
            return (int)Math.Round(f);
        }

        // Natural logarithm.
        public static float Log(float f) {
            return (float)Math.Log(f);
        }

        public static float Sin(float f) {
            return (float)Math.Sin(f);
        }

        public static float Cos(float f) {
            return (float)Math.Cos(f);
        }
    }
}
