using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;

/// <summary>
/// This is a simple implmentation of a crash report tool. It logs any error reported in the IDE console to a given file at runtime (which can be send to the developer or support team for debugging).
/// In order to make it a functional implementation, this class needs to be extended to automatically send the log file over http to a developer mail or an online ticketing system (like Zendesk).
/// Alternatively, a user email or ticket number input can also be added in order to correlate issues with the sent logs in the future (depending on app requirement).
/// </summary>
public class CrashReporter : MonoBehaviour {
    [SerializeField] private bool _isLoggingToFile = false;
    [SerializeField][ConditionalHide(nameof(_isLoggingToFile), true)] private string _logFilename = "log.log";
    private string _logFilePath;

    private void Awake() {
        if (_isLoggingToFile) {
            _logFilePath = Application.persistentDataPath + Path.DirectorySeparatorChar + _logFilename;
            Application.logMessageReceived += Application_logMessageReceived;
        }
    }

    private void OnDestroy() {
        Application.logMessageReceived -= Application_logMessageReceived;
    }

    private void Update() {
    }

    /// <summary>
    /// Appends log to file
    /// </summary>
    private void Application_logMessageReceived(string condition, string stackTrace, LogType type) {
        if (_isLoggingToFile) {
            using(StreamWriter stream = new StreamWriter(_logFilePath, append: true)) {
                StringBuilder stringBuilder = new StringBuilder();
                stringBuilder.Append(type.ToString() + ": ");
                stringBuilder.Append(condition + Environment.NewLine);
                stringBuilder.Append(DateTime.Now.ToLocalTime() + Environment.NewLine);
                stringBuilder.Append(stackTrace);
                stream.WriteLine(stringBuilder.ToString());
            }
            // Strip log file if it's too big
            if (File.Exists(_logFilePath) 
                && ScriptableObjectsManager.Settings != null
                && new FileInfo(_logFilePath).Length > 50000) {
                List<string> currentLogFile = File.ReadAllLines(_logFilePath).ToList();
                int numberOfLogEntryToRemove = Convert.ToInt32(currentLogFile.Count * 0.5f);
                currentLogFile.RemoveRange(0, numberOfLogEntryToRemove);
                File.WriteAllLines(_logFilePath, currentLogFile.ToArray());
                DebugHelper.Log("Stripped log file (removed " + numberOfLogEntryToRemove + " lines)", forceLog: true);
            }
        }
    }
}
