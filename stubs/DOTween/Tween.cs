// Stand-in for DOTween's tweens (DG.Tweening.Tween, Tweener), written for this project from the
// game's calls and DOTween's documented behaviour. A tween waits its delay, then reads its start
// value and moves it linearly to its end over its duration, looping as set (-1 never completes);
// when done it lands on its final value and calls OnComplete. TweenManager runs them all.
using System;
using UnityEngine;

namespace DG.Tweening {
    public delegate void TweenCallback();

    public delegate T DOGetter<out T>();

    public delegate void DOSetter<in T>(T pNewValue);

    public abstract class Tween {
        internal object _target;
        internal float _duration;
        internal float _delay;
        internal int _loops = 1;
        internal LoopType _loopType = LoopType.Restart;
        internal bool _isIndependentUpdate;
        internal Ease _ease = DOTween.defaultEaseType;
        internal TweenCallback _onComplete;
        internal bool _active = true;
        internal bool _completed;
        internal int _createdFrame;

        private bool _started;
        private float _delayElapsed;
        private float _elapsed;

        internal Tween(object target, float duration) {
            _target = target;
            _duration = Math.Max(0f, duration);
        }

        /// <summary>Reads the start value (called once, when the delay is over).</summary>
        internal abstract void Begin();

        /// <summary>Sets the value at fraction t (0..1) of one loop.</summary>
        internal abstract void Apply(float t);

        internal bool TargetDestroyed {
            get { return _target is UnityEngine.Object o && o == null; }
        }

        internal void Advance(float dt) {
            if (!_started) {
                _delayElapsed += dt;
                if (_delayElapsed < _delay - 1e-6f) {
                    return;
                }
                dt = _delayElapsed - _delay;
                _started = true;
                Begin();
            }
            _elapsed += dt;
            if (_loops >= 0 && _elapsed >= _duration * Math.Max(1, _loops) - 1e-6f) {
                Finish();
                return;
            }
            if (_duration <= 0f) {
                Apply(1f);
                return;
            }
            int loop = (int)Math.Floor(_elapsed / _duration);
            float t = (_elapsed - loop * _duration) / _duration;
            Apply(_loopType == LoopType.Yoyo && loop % 2 == 1 ? 1f - t : t);
        }

        /// <summary>Jumps to the final value and calls OnComplete.</summary>
        internal void Finish() {
            if (!_active) {
                return;
            }
            if (!_started) {
                _started = true;
                Begin();
            }
            int lastLoop = Math.Max(1, _loops) - 1;
            Apply(_loopType == LoopType.Yoyo && lastLoop % 2 == 1 ? 0f : 1f);
            _completed = true;
            _active = false;
            _onComplete?.Invoke();
        }

        internal void Kill(bool complete) {
            if (!_active) {
                return;
            }
            if (complete && _loops >= 0) {
                Finish();
            } else {
                _active = false;
            }
        }
    }

    public abstract class Tweener : Tween {
        internal Tweener(object target, float duration) : base(target, duration) {
        }
    }

    /// <summary>A tween of one value read by a getter and written by a setter.</summary>
    internal sealed class ValueTweener<T> : Tweener {
        private readonly Func<T> _getter;
        private readonly Action<T> _setter;
        private readonly Func<T, T, float, T> _lerp;
        private readonly T _endValue;
        private T _startValue;

        public ValueTweener(object target, Func<T> getter, Action<T> setter, T endValue, float duration, Func<T, T, float, T> lerp)
            : base(target, duration) {
            _getter = getter;
            _setter = setter;
            _endValue = endValue;
            _lerp = lerp;
        }

        internal override void Begin() {
            _startValue = _getter();
        }

        internal override void Apply(float t) {
            _setter(t >= 1f ? _endValue : _lerp(_startValue, _endValue, t));
        }
    }

    /// <summary>A tween whose start and progress are given as code (punch, shake, path, blendable moves).</summary>
    internal sealed class CustomTweener : Tweener {
        private readonly Action _begin;
        private readonly Action<float> _apply;

        public CustomTweener(object target, float duration, Action begin, Action<float> apply) : base(target, duration) {
            _begin = begin;
            _apply = apply;
        }

        internal override void Begin() {
            _begin?.Invoke();
        }

        internal override void Apply(float t) {
            _apply(t);
        }
    }

    /// <summary>Linear interpolations of the tweened value types.</summary>
    internal static class Lerps {
        public static float Float(float a, float b, float t) {
            return a + (b - a) * t;
        }

        public static int Int(int a, int b, float t) {
            return (int)Math.Round(a + (b - a) * (double)t);
        }

        public static Vector3 Vector3(Vector3 a, Vector3 b, float t) {
            return new Vector3(Float(a.x, b.x, t), Float(a.y, b.y, t), Float(a.z, b.z, t));
        }

        public static Color Color(Color a, Color b, float t) {
            return new Color(Float(a.r, b.r, t), Float(a.g, b.g, t), Float(a.b, b.b, t), Float(a.a, b.a, t));
        }
    }
}
