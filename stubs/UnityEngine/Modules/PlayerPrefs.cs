// Stand-in for Unity's UnityEngine.PlayerPrefs, written for this project from the game's calls: a
// key/value store kept in "PlayerPrefs.txt" in Application.persistentDataPath, loaded on first use
// and written on every change, so that a later launch reads what an earlier one stored.
// One entry a line: a type letter (i for int, s for string), the key and the value, tab-separated,
// with backslash, tab and line breaks escaped.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using StandIn;

namespace UnityEngine {
    public class PlayerPrefs {
        private const string FileName = "PlayerPrefs.txt";

        private static Dictionary<string, object> s_values;

        static PlayerPrefs() {
            // Tests boot afresh, maybe on another data folder: the next use reloads.
            Engine.Resetting += () => s_values = null;
        }

        private static Dictionary<string, object> Values {
            get {
                if (s_values == null) {
                    s_values = Load();
                }
                return s_values;
            }
        }

        public static bool HasKey(string key) {
            return Values.ContainsKey(key);
        }

        public static int GetInt(string key) {
            return GetInt(key, 0);
        }

        /// <summary>The stored int, or <paramref name="defaultValue"/> if the key is missing or holds a string.</summary>
        public static int GetInt(string key, int defaultValue) {
            object value;
            return Values.TryGetValue(key, out value) && value is int i ? i : defaultValue;
        }

        public static void SetInt(string key, int value) {
            Values[key] = value;
            Write();
        }

        /// <summary>The stored string, or "" if the key is missing or holds an int.</summary>
        public static string GetString(string key) {
            object value;
            return Values.TryGetValue(key, out value) && value is string s ? s : "";
        }

        public static void SetString(string key, string value) {
            Values[key] = value ?? "";
            Write();
        }

        public static void DeleteKey(string key) {
            if (Values.Remove(key)) {
                Write();
            }
        }

        public static void Save() {
            Write();
        }

        //## File

        private static string FilePath() {
            string folder = Application.persistentDataPath;
            return string.IsNullOrEmpty(folder) ? null : Path.Combine(folder, FileName);
        }

        private static Dictionary<string, object> Load() {
            Dictionary<string, object> values = new Dictionary<string, object>();
            string path = FilePath();
            if (path == null || !File.Exists(path)) {
                return values;
            }
            foreach (string line in File.ReadAllLines(path)) {
                string[] parts = line.Split('\t');
                if (parts.Length != 3) {
                    continue;
                }
                string key = Unescape(parts[1]);
                string text = Unescape(parts[2]);
                if (parts[0] == "i") {
                    int i;
                    if (int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out i)) {
                        values[key] = i;
                    }
                } else if (parts[0] == "s") {
                    values[key] = text;
                }
            }
            return values;
        }

        // Without a data folder (none set by the host) the values live in memory only.
        private static void Write() {
            string path = FilePath();
            if (path == null) {
                return;
            }
            List<string> lines = new List<string>();
            foreach (KeyValuePair<string, object> pair in Values) {
                string type = pair.Value is int ? "i" : "s";
                string text = pair.Value is int i ? i.ToString(CultureInfo.InvariantCulture) : (string)pair.Value;
                lines.Add(type + "\t" + Escape(pair.Key) + "\t" + Escape(text));
            }
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllLines(path, lines);
        }

        private static string Escape(string text) {
            StringBuilder sb = new StringBuilder(text.Length);
            foreach (char c in text) {
                switch (c) {
                    case '\\': sb.Append("\\\\"); break;
                    case '\t': sb.Append("\\t"); break;
                    case '\n': sb.Append("\\n"); break;
                    case '\r': sb.Append("\\r"); break;
                    default: sb.Append(c); break;
                }
            }
            return sb.ToString();
        }

        private static string Unescape(string text) {
            StringBuilder sb = new StringBuilder(text.Length);
            for (int i = 0; i < text.Length; i++) {
                char c = text[i];
                if (c != '\\' || i + 1 == text.Length) {
                    sb.Append(c);
                    continue;
                }
                char next = text[++i];
                sb.Append(next == 't' ? '\t' : next == 'n' ? '\n' : next == 'r' ? '\r' : next);
            }
            return sb.ToString();
        }
    }
}
