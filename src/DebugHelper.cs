/*
 * Wraps Unity's Debug logging. Plain messages print without a stack trace, and only in development
 * builds unless forced. Warnings and errors always pass through. Exceptions also pause the editor.
 */
using System;
using System.Reflection;
using UnityEngine;

public static class DebugHelper {
    //#######################
    //## METHODS
    //#######################
    public static void Log(object message, bool forceLog = false, UnityEngine.Object context = null) {
        // forceLog lets release builds log too, as the quit message and the crash reporter's strip
        // notice do.
        if ((Debug.isDebugBuild == true) | forceLog) {
            Debug.LogFormat(LogType.Log, LogOption.NoStacktrace, context, "{0}", message);
        }
    }

    public static void LogWarning(object message, UnityEngine.Object context = null) {
        Debug.LogWarning(message, context);
    }

    public static void LogError(object message, UnityEngine.Object context = null) {
        Debug.LogError(message, context);
    }

    public static void LogException(Exception exception, UnityEngine.Object context = null) {
        Debug.LogException(exception, context);
        Debug.Break();
    }

    public static void ClearConsole() {
        // Finds the editor's internal log-entries type by its name through reflection, then calls
        // its public static Clear method.
        Type logEntries = Type.GetType("UnityEditorInternal.LogEntries,UnityEditor.dll");
        MethodInfo clearConsoleMethod = logEntries.GetMethod("Clear", BindingFlags.Static | BindingFlags.Public);
        clearConsoleMethod.Invoke(null, null);
    }
}
