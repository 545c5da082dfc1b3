// Stand-in for I2 Localization's Localize component (I2.Loc), written for this project from the
// game's calls: it shows its term's translation in the TMP_Text or Text on its GameObject, on
// Start, on OnEnable, when the language changes (LocalizationManager calls it) and on OnLocalize.
// A term without a translation leaves the text as it is.
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace I2.Loc {
    public class Localize : MonoBehaviour {
        [SerializeField] private string _term = "";

        /// <summary>The term to show (set by the host's scene builders, as the scene file would).</summary>
        public string Term {
            get { return _term; }
            set { _term = value ?? ""; }
        }

        private void OnEnable() {
            OnLocalize();
        }

        private void Start() {
            OnLocalize();
        }

        public void OnLocalize(bool Force = false) {
            if (string.IsNullOrEmpty(_term)) {
                return;
            }
            string translation;
            if (!LocalizationManager.TryGetTranslation(_term, out translation)) {
                return;
            }
            TMP_Text tmp = GetComponent<TMP_Text>();
            if (tmp != null) {
                tmp.text = translation;
                return;
            }
            Text text = GetComponent<Text>();
            if (text != null) {
                text.text = translation;
            }
        }
    }
}
