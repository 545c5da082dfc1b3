// Stand-in for DOTween's tween settings and controls (DG.Tweening.TweenSettingsExtensions,
// TweenExtensions), written for this project from the game's calls. Settings are chained right
// after the tween is made, before it first advances.
using StandIn;
using UnityEngine;

namespace DG.Tweening {
    public static class TweenSettingsExtensions {
        public static T SetDelay<T>(this T t, float delay) where T : Tween {
            t._delay = delay;
            return t;
        }

        /// <summary>Stored and ignored: linear easing is enough for the stand-in.</summary>
        public static T SetEase<T>(this T t, Ease ease) where T : Tween {
            t._ease = ease;
            return t;
        }

        /// <summary>Loops the tween; -1 loops forever (it never completes, only a kill stops it).</summary>
        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween {
            t._loops = loops < 0 ? -1 : loops;
            t._loopType = loopType;
            return t;
        }

        /// <summary>isIndependentUpdate: the tween runs on unscaled time (it plays while timeScale is 0).</summary>
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween {
            t._isIndependentUpdate = isIndependentUpdate;
            return t;
        }

        public static T SetUpdate<T>(this T t, UpdateType updateType, bool isIndependentUpdate) where T : Tween {
            t._isIndependentUpdate = isIndependentUpdate;
            return t;
        }

        /// <summary>The target a kill by target (DOKill, DOTween.Kill) finds the tween by.</summary>
        public static T SetTarget<T>(this T t, object target) where T : Tween {
            t._target = target;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween {
            t._onComplete = action;
            return t;
        }
    }

    public static class TweenExtensions {
        /// <summary>A yield instruction that resumes when the tween completes or is killed (at once if it already has).</summary>
        public static YieldInstruction WaitForCompletion(this Tween t) {
            return new WaitCondition(() => t._completed || !t._active);
        }
    }
}
