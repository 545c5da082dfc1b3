// Parts the scene builders share: a named button wired to its handler, and a text showing
// an I2 term.
using I2.Loc;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Host {
    internal static class MenuParts {
        /// <summary>A button named name (what `click NAME` finds), calling onClick when clicked.</summary>
        public static Button Button(string name, Transform parent, UnityAction onClick) {
            Button button = Host.Build.Add<Button>(Host.Build.UI(name, parent));
            button.onClick.AddListener(onClick);
            return button;
        }

        /// <summary>A text named name; with a term, an I2 Localize shows that term in it.</summary>
        public static TextMeshProUGUI Text(string name, Transform parent, string term = null) {
            GameObject go = Host.Build.UI(name, parent);
            TextMeshProUGUI text = Host.Build.Add<TextMeshProUGUI>(go);
            if (term != null) {
                Host.Build.Add<Localize>(go).Term = term;
            }
            return text;
        }

        public static Image Image(string name, Transform parent) {
            return Host.Build.Add<Image>(Host.Build.UI(name, parent));
        }
    }
}
