// Stand-in for Unity's UnityEngine.Debug, written for this project: messages go to standard output
// and to Application.logMessageReceived, as the player's log does.
using System;

namespace UnityEngine {
    public enum LogType {
        Error,
        Assert,
        Warning,
        Log,
        Exception
    }

    public enum LogOption {
        None,
        NoStacktrace
    }

    public class Debug {
        public static bool isDebugBuild {
            // Always true in this stub, while in Unity it is true only in the editor and in
            // development builds.
            get { return true; }
        }

        public static void Log(object message) {
            // A null message prints an empty line and reaches logMessageReceived as null, where
            // Unity logs the text Null.
            Write(LogType.Log, message?.ToString(), "");
        }

        public static void Log(object message, Object context) {
            Log(message);
        }

        public static void LogWarning(object message) {
            Write(LogType.Warning, message?.ToString(), "");
        }

        public static void LogWarning(object message, Object context) {
            LogWarning(message);
        }

        public static void LogError(object message) {
            Write(LogType.Error, message?.ToString(), "");
        }

        public static void LogError(object message, Object context) {
            LogError(message);
        }

        public static void LogException(Exception exception) {
            Write(LogType.Exception, exception.GetType().Name + ": " + exception.Message, exception.StackTrace ?? "");
        }

        public static void LogException(Exception exception, Object context) {
            LogException(exception);
        }

        public static void LogFormat(string format, params object[] args) {
            Log(string.Format(format, args));
        }

        public static void LogFormat(LogType logType, LogOption logOptions, Object context, string format, params object[] args) {
            Write(logType, string.Format(format, args), "");
        }

        public static void Break() {
        }

        private static void Write(LogType type, string message, string stackTrace) {
            string prefix = type == LogType.Log ? "" : type + ": ";
            Console.Out.WriteLine(prefix + message);
            Application.RaiseLogMessage(message, stackTrace, type);
        }
    }
}
