// Stand-in for Unity's UnityEngine.Time, written for this project: a simulated clock advanced by
// StandIn.Engine one fixed frame at a time, never wall time.
namespace UnityEngine {
    public class Time {
        internal static double s_time;
        internal static double s_unscaledTime;
        internal static double s_fixedTime;
        internal static float s_deltaTime;
        internal static float s_unscaledDeltaTime;
        internal static bool s_inFixedStep;
        internal static int s_frameCount;

        public static float timeScale { get; set; } = 1f;
        public static float fixedDeltaTime { get; set; } = 0.02f;

        public static float time {
            get { return (float)(s_inFixedStep ? s_fixedTime : s_time); }
        }

        public static float deltaTime {
            get { return s_inFixedStep ? fixedDeltaTime : s_deltaTime; }
        }

        public static float unscaledTime {
            get { return (float)s_unscaledTime; }
        }

        public static float unscaledDeltaTime {
            get { return s_unscaledDeltaTime; }
        }

        /// <summary>
        /// Unity reads the real clock here; this stub returns the simulated unscaled time, the same
        /// value as unscaledTime.
        /// </summary>
        public static float realtimeSinceStartup {
            get { return (float)s_unscaledTime; }
        }

        public static int frameCount {
            get { return s_frameCount; }
        }
    }
}
