// Stand-in for I2 Localization's LocalizationManager (I2.Loc), written for this project from the
// game's calls. It reads the small terms file that ships with the game: a tab-separated file whose
// first line is "Term<TAB>Language1<TAB>Language2..." (e.g. Term, English, French), second line
// "Code<TAB>en<TAB>fr...", then one term a line. In a cell, "\n" stands for a line break, "\t" for
// a tab and "\\" for a backslash; an empty cell is a missing translation. The file is read once,
// when first needed in a run, from I2Languages.tsv next to the program. The first language is the
// default one. The chosen language is kept in PlayerPrefs (key "Language"), and a run starts with it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using StandIn;
using UnityEngine;

namespace I2.Loc {
    public static class LocalizationManager {
        private const string LanguageKey = "Language";

        private static readonly List<string> s_languages = new List<string>();
        private static readonly List<string> s_codes = new List<string>();
        // term -> translations, in the order of s_languages (null where missing)
        private static readonly Dictionary<string, string[]> s_terms = new Dictionary<string, string[]>();
        private static bool s_loaded;
        private static int s_current;

        static LocalizationManager() {
            // A new run loads again, in the language kept in PlayerPrefs.
            Engine.Resetting += () => s_loaded = false;
        }

        //#######################
        //## GAME INTERFACE
        //#######################

        /// <summary>The current language's name; setting a language the terms file doesn't have is ignored.</summary>
        public static string CurrentLanguage {
            get {
                Load();
                return s_current < s_languages.Count ? s_languages[s_current] : "";
            }
            set {
                Load();
                int index = s_languages.IndexOf(value);
                if (index < 0 || index == s_current) {
                    return;
                }
                s_current = index;
                PlayerPrefs.SetString(LanguageKey, value);
                LocalizeAll();
            }
        }

        public static string CurrentLanguageCode {
            get {
                Load();
                return s_current < s_codes.Count ? s_codes[s_current] : "";
            }
        }

        /// <summary>The names of the languages in the terms file, the default one first.</summary>
        public static List<string> GetAllLanguages() {
            Load();
            return new List<string>(s_languages);
        }

        public static bool HasLanguage(string Language) {
            Load();
            return Language != null && s_languages.Contains(Language);
        }

        /// <summary>The term's translation in the current language, or null if it has none.</summary>
        public static string GetTranslation(string Term) {
            string translation;
            TryGetTranslation(Term, out translation);
            return translation;
        }

        public static bool TryGetTranslation(string Term, out string Translation) {
            Load();
            Translation = null;
            string[] translations;
            if (Term == null || !s_terms.TryGetValue(Term, out translations) || s_current >= translations.Length) {
                return false;
            }
            Translation = translations[s_current];
            return Translation != null;
        }

        //#######################
        //## INTERNALS
        //#######################

        // Every live Localize shows the new language.
        private static void LocalizeAll() {
            foreach (Component c in Engine.LiveComponents()) {
                Localize localize = c as Localize;
                if (localize != null && localize.isActiveAndEnabled) {
                    localize.OnLocalize();
                }
            }
        }

        private static void Load() {
            if (s_loaded) {
                return;
            }
            s_loaded = true;
            s_languages.Clear();
            s_codes.Clear();
            s_terms.Clear();
            string path = Path.Combine(AppContext.BaseDirectory, "I2Languages.tsv");
            if (!File.Exists(path)) {
                Debug.LogWarning("I2 Localization: terms file not found: " + path);
                return;
            }
            string[] lines = File.ReadAllLines(path, Encoding.UTF8);
            if (lines.Length > 0) {
                string[] header = lines[0].Split('\t');
                for (int i = 1; i < header.Length; i++) {
                    s_languages.Add(header[i].Trim());
                }
            }
            if (lines.Length > 1) {
                string[] codes = lines[1].Split('\t');
                for (int i = 1; i <= s_languages.Count; i++) {
                    s_codes.Add(i < codes.Length ? codes[i].Trim() : "");
                }
            }
            for (int l = 2; l < lines.Length; l++) {
                string[] cells = lines[l].Split('\t');
                if (cells[0].Length == 0) {
                    continue;
                }
                string[] translations = new string[s_languages.Count];
                for (int i = 0; i < translations.Length; i++) {
                    string cell = i + 1 < cells.Length ? cells[i + 1] : "";
                    translations[i] = cell.Length > 0 ? Unescape(cell) : null;
                }
                s_terms[cells[0]] = translations;
            }
            s_current = Math.Max(0, s_languages.IndexOf(PlayerPrefs.GetString(LanguageKey)));
        }

        private static string Unescape(string cell) {
            if (cell.IndexOf('\\') < 0) {
                return cell;
            }
            StringBuilder sb = new StringBuilder(cell.Length);
            for (int i = 0; i < cell.Length; i++) {
                char ch = cell[i];
                if (ch == '\\' && i + 1 < cell.Length) {
                    char next = cell[++i];
                    sb.Append(next == 'n' ? '\n' : next == 't' ? '\t' : next);
                } else {
                    sb.Append(ch);
                }
            }
            return sb.ToString();
        }
    }
}
