// Part of the stand-in for DOTween (DG.Tweening), written for this project: the one place where
// every tween runs. It is updated from StandIn.Engine.Updated each frame: scaled tweens advance by
// Time.deltaTime, tweens set with SetUpdate(true) by Time.unscaledDeltaTime. A tween starts
// advancing the frame after it was made, so it always gets its full duration; completion
// callbacks fire in this update; a tween whose target is a destroyed Unity object is killed silently.
using System;
using System.Collections.Generic;
using StandIn;
using UnityEngine;

namespace DG.Tweening {
    internal static class TweenManager {
        private static readonly List<Tween> s_tweens = new List<Tween>();

        static TweenManager() {
            Engine.Updated += Update;
            Engine.Resetting += Clear;
        }

        public static T Add<T>(T tween) where T : Tween {
            tween._createdFrame = Time.frameCount;
            s_tweens.Add(tween);
            return tween;
        }

        public static int Kill(object target, bool complete) {
            int count = 0;
            foreach (Tween tween in s_tweens.ToArray()) {
                if (tween._active && target != null && ReferenceEquals(tween._target, target)) {
                    count++;
                    tween.Kill(complete);
                }
            }
            s_tweens.RemoveAll(t => !t._active);
            return count;
        }

        private static void Update() {
            float scaled = Time.deltaTime;
            float unscaled = Time.unscaledDeltaTime;
            foreach (Tween tween in s_tweens.ToArray()) {
                if (!tween._active || tween._createdFrame >= Time.frameCount) {
                    continue;
                }
                if (tween.TargetDestroyed) {
                    tween._active = false;
                    continue;
                }
                try {
                    tween.Advance(tween._isIndependentUpdate ? unscaled : scaled);
                } catch (Exception e) {
                    tween._active = false;
                    Debug.LogException(e);
                }
            }
            s_tweens.RemoveAll(t => !t._active);
        }

        private static void Clear() {
            foreach (Tween tween in s_tweens) {
                tween._active = false;
            }
            s_tweens.Clear();
        }
    }
}
