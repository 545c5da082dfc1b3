// Stand-in for Unity's UnityEngine.Application, written for this project: a desktop player whose
// persistent data folder is set by the host, and whose Quit ends the host's loop.
using StandIn;

namespace UnityEngine {
    public enum RuntimePlatform {
        LinuxPlayer
    }

    public class Application {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        public static event LogCallback logMessageReceived;

        public static string persistentDataPath {
            get { return Engine.PersistentDataPath; }
        }

        public static string productName {
            get { return "Program"; }
        }

        public static string version {
            get { return "1.0"; }
        }

        public static RuntimePlatform platform {
            get { return RuntimePlatform.LinuxPlayer; }
        }

        public static bool isMobilePlatform {
            get { return false; }
        }

        public static bool isConsolePlatform {
            get { return false; }
        }

        public static int targetFrameRate { get; set; } = -1;

        public static void Quit() {
            Engine.RequestQuit();
        }

        public static void OpenURL(string url) {
        }

        internal static void RaiseLogMessage(string condition, string stackTrace, LogType type) {
            logMessageReceived?.Invoke(condition, stackTrace, type);
        }
    }
}
