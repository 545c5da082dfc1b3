// Stand-in for Unity's UnityEngine.Screen, Resolution, SystemInfo, DeviceType and QualitySettings,
// written for this project from the game's calls: a desktop player on a 1920x1080 monitor, full
// screen, with no cutout (the safe area is the whole screen).
using StandIn;

namespace UnityEngine {
    public struct Resolution {
        public int width { get; set; }
        public int height { get; set; }
    }

    public class Screen {
        private const int MonitorWidth = 1920;
        private const int MonitorHeight = 1080;

        private static int s_width = MonitorWidth;
        private static int s_height = MonitorHeight;

        static Screen() {
            Engine.Resetting += () => {
                s_width = MonitorWidth;
                s_height = MonitorHeight;
                fullScreen = true;
            };
        }

        public static int width {
            get { return s_width; }
        }

        public static int height {
            get { return s_height; }
        }

        public static bool fullScreen { get; set; } = true;

        public static Rect safeArea {
            get { return new Rect(0f, 0f, s_width, s_height); }
        }

        /// <summary>The monitor's resolution, whatever the window's size.</summary>
        public static Resolution currentResolution {
            get { return new Resolution { width = MonitorWidth, height = MonitorHeight }; }
        }

        /// <summary>The window takes the given size (width and height then report it).</summary>
        public static void SetResolution(int width, int height, bool fullscreen) {
            s_width = width;
            s_height = height;
            fullScreen = fullscreen;
        }
    }

    public enum DeviceType {
        Desktop = 3
    }

    public class SystemInfo {
        public static DeviceType deviceType {
            get { return DeviceType.Desktop; }
        }

        public static string deviceUniqueIdentifier {
            get { return "standin-desktop"; }
        }
    }

    public class QualitySettings {
        public static int vSyncCount { get; set; } = 1;
    }
}
