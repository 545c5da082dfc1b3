// Stand-in for DOTween's static entry point (DG.Tweening.DOTween), written for this project from
// the game's calls: Init, defaultEaseType, Kill(target) and the generic To tweens.
using UnityEngine;

namespace DG.Tweening {
    public static class DOTween {
        public static Ease defaultEaseType = Ease.Linear;

        /// <summary>Nothing to set up: the tweens run from StandIn.Engine.Updated.</summary>
        public static void Init() {
        }

        /// <summary>Kills the tweens of the given target; returns how many were killed.</summary>
        public static int Kill(object targetOrId, bool complete = false) {
            return TweenManager.Kill(targetOrId, complete);
        }

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration) {
            return TweenManager.Add(new ValueTweener<float>(null, () => getter(), v => setter(v), endValue, duration, Lerps.Float));
        }

        public static Tweener To(DOGetter<Color> getter, DOSetter<Color> setter, Color endValue, float duration) {
            return TweenManager.Add(new ValueTweener<Color>(null, () => getter(), v => setter(v), endValue, duration, Lerps.Color));
        }

        /// <summary>A tween of a virtual value from startValue to endValue, given to the setter.</summary>
        public static Tweener To(DOSetter<float> setter, float startValue, float endValue, float duration) {
            return TweenManager.Add(new ValueTweener<float>(null, () => startValue, v => setter(v), endValue, duration, Lerps.Float));
        }
    }
}
