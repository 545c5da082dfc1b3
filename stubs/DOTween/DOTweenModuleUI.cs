// Stand-in for DOTween's UI module shortcuts (DOTweenModuleUI), written for this project from the
// game's calls: fades and colours of CanvasGroup and Graphic (Image, SVGImage, Text) over their
// real values.
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening {
    public static class DOTweenModuleUI {
        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration) {
            return ShortcutExtensions.Float(target, () => target.alpha, a => target.alpha = a, endValue, duration);
        }

        public static Tweener DOFade(this Graphic target, float endValue, float duration) {
            return ShortcutExtensions.Float(target, () => target.color.a, a => {
                Color c = target.color;
                c.a = a;
                target.color = c;
            }, endValue, duration);
        }

        public static Tweener DOColor(this Graphic target, Color endValue, float duration) {
            return TweenManager.Add(new ValueTweener<Color>(target, () => target.color, c => target.color = c, endValue, duration, Lerps.Color));
        }
    }
}
