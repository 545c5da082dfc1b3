// Stand-in for DOTween's sprite module shortcuts (DOTweenModuleSprite), written for this project
// from the game's calls: fade and colour of a SpriteRenderer over its real colour.
using UnityEngine;

namespace DG.Tweening {
    public static class DOTweenModuleSprite {
        public static Tweener DOFade(this SpriteRenderer target, float endValue, float duration) {
            return ShortcutExtensions.Float(target, () => target.color.a, a => {
                Color c = target.color;
                c.a = a;
                target.color = c;
            }, endValue, duration);
        }

        public static Tweener DOColor(this SpriteRenderer target, Color endValue, float duration) {
            return TweenManager.Add(new ValueTweener<Color>(target, () => target.color, c => target.color = c, endValue, duration, Lerps.Color));
        }
    }
}
