// Stand-in for DOTween's TextMesh Pro shortcuts (DG.Tweening.ShortcutExtensionsTMPText), written
// for this project from the game's calls: colour, fade, visible characters and text of a TMP_Text.
using System;
using TMPro;
using UnityEngine;

namespace DG.Tweening {
    public static class ShortcutExtensionsTMPText {
        public static Tweener DOColor(this TMP_Text target, Color endValue, float duration) {
            return TweenManager.Add(new ValueTweener<Color>(target, () => target.color, c => target.color = c, endValue, duration, Lerps.Color));
        }

        public static Tweener DOFade(this TMP_Text target, float endValue, float duration) {
            return ShortcutExtensions.Float(target, () => target.color.a, a => {
                Color c = target.color;
                c.a = a;
                target.color = c;
            }, endValue, duration);
        }

        public static Tweener DOMaxVisibleCharacters(this TMP_Text target, int endValue, float duration) {
            return TweenManager.Add(new ValueTweener<int>(target, () => target.maxVisibleCharacters,
                n => target.maxVisibleCharacters = n, endValue, duration, Lerps.Int));
        }

        /// <summary>
        /// Writes endValue over the start text from left to right and ends on endValue exactly.
        /// richTextEnabled and the scramble settings are stored nowhere: no scrambled characters are shown.
        /// </summary>
        public static Tweener DOText(this TMP_Text target, string endValue, float duration, bool richTextEnabled = true,
                ScrambleMode scrambleMode = ScrambleMode.None, string scrambleChars = null) {
            string end = endValue ?? "";
            string start = "";
            return TweenManager.Add(new CustomTweener(target, duration,
                () => start = target.text ?? "",
                t => {
                    if (t >= 1f) {
                        target.text = end;
                        return;
                    }
                    int n = (int)Math.Round(end.Length * (double)t);
                    target.text = end.Substring(0, n) + (start.Length > n ? start.Substring(n) : "");
                }));
        }
    }
}
