// Stand-in for Unity's UnityEngine.Random, written for this project from the game's calls.
namespace UnityEngine {
    public static class Random {
        // Fixed seed so that every run draws the same numbers.
        private static readonly System.Random generator = new System.Random(12345);

        // A float in [0, 1], both ends included.
        public static float value {
            get { return generator.Next(0, 16777217) / 16777216f; }
        }

        // A float between min and max, both ends included.
        public static float Range(float minInclusive, float maxInclusive) {
            return minInclusive + (maxInclusive - minInclusive) * value;
        }

        // An int from min up to but not including max; min when both are equal.
        public static int Range(int minInclusive, int maxExclusive) {
            long span = (long)maxExclusive - minInclusive;
            if (span == 0) {
                return minInclusive;
            }
            if (span > 0) {
                return (int)(minInclusive + generator.NextInt64(span));
            }
            // max below min: a value in (max, min].
            return (int)(minInclusive - generator.NextInt64(-span));
        }
    }
}
