// Stand-in for DOTween's shortcut extensions on engine types (DG.Tweening.ShortcutExtensions),
// written for this project from the game's calls: each is a tween over the real property of its
// target (Transform, Camera, Material), and DOKill kills the tweens of a target.
using System;
using UnityEngine;

namespace DG.Tweening {
    public static class ShortcutExtensions {
        //## Kill

        public static int DOKill(this Component target, bool complete = false) {
            return TweenManager.Kill(target, complete);
        }

        public static int DOKill(this Material target, bool complete = false) {
            return TweenManager.Kill(target, complete);
        }

        //## Transform: move

        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration) {
            return Vector(target, () => target.position, v => target.position = v, endValue, duration);
        }

        public static Tweener DOMoveX(this Transform target, float endValue, float duration) {
            return Float(target, () => target.position.x, x => {
                Vector3 p = target.position;
                p.x = x;
                target.position = p;
            }, endValue, duration);
        }

        public static Tweener DOMoveY(this Transform target, float endValue, float duration) {
            return Float(target, () => target.position.y, y => {
                Vector3 p = target.position;
                p.y = y;
                target.position = p;
            }, endValue, duration);
        }

        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration) {
            return Float(target, () => target.localPosition.x, x => {
                Vector3 p = target.localPosition;
                p.x = x;
                target.localPosition = p;
            }, endValue, duration);
        }

        /// <summary>Moves by byValue, adding only its own change each frame so that several such tweens combine.</summary>
        public static Tweener DOBlendableMoveBy(this Transform target, Vector3 byValue, float duration) {
            return BlendableMove(target, byValue, duration, false);
        }

        public static Tweener DOBlendableLocalMoveBy(this Transform target, Vector3 byValue, float duration) {
            return BlendableMove(target, byValue, duration, true);
        }

        /// <summary>Moves along the path's points from the current position (straight segments are enough here).</summary>
        public static Tweener DOPath(this Transform target, Vector3[] path, float duration, PathType pathType,
                PathMode pathMode = PathMode.Full3D, int resolution = 10, Color? gizmoColor = null) {
            // pathType, pathMode, resolution and gizmoColor are ignored in this stub. In DOTween,
            // PathType.CatmullRom gives a smooth curve through the points, and resolution sets how
            // finely that curve is sampled.
            Vector3[] points = null;
            float[] lengths = null;
            float total = 0f;
            return TweenManager.Add(new CustomTweener(target, duration,
                () => {
                    total = 0f;
                    points = new Vector3[path.Length + 1];
                    points[0] = target.position;
                    Array.Copy(path, 0, points, 1, path.Length);
                    lengths = new float[points.Length];
                    for (int i = 1; i < points.Length; i++) {
                        total += (points[i] - points[i - 1]).magnitude;
                        lengths[i] = total;
                    }
                },
                t => {
                    float distance = t * total;
                    int i = 1;
                    while (i < points.Length - 1 && lengths[i] < distance) {
                        i++;
                    }
                    float segment = lengths[i] - lengths[i - 1];
                    float along = segment > 0f ? (distance - lengths[i - 1]) / segment : 1f;
                    target.position = Lerps.Vector3(points[i - 1], points[i], Math.Clamp(along, 0f, 1f));
                }));
        }

        /// <summary>Shakes the position around its start and ends on it (deterministic, no use of Random).</summary>
        public static Tweener DOShakePosition(this Transform target, float duration, float strength, int vibrato,
                float randomness, bool snapping, bool fadeOut) {
            // randomness and snapping are ignored in this stub. In DOTween, randomness varies the
            // direction of each shake and snapping rounds the values to integers.
            Vector3 start = default;
            return TweenManager.Add(new CustomTweener(target, duration,
                () => start = target.position,
                t => {
                    if (t >= 1f) {
                        target.position = start;
                        return;
                    }
                    float amplitude = strength * (fadeOut ? 1f - t : 1f);
                    double phase = t * Math.Max(1, vibrato) * Math.PI;
                    target.position = start + new Vector3((float)Math.Sin(phase * 1.3) * amplitude, (float)Math.Cos(phase * 0.7) * amplitude, 0f);
                }));
        }

        //## Transform: scale

        public static Tweener DOScale(this Transform target, float endValue, float duration) {
            return DOScale(target, new Vector3(endValue, endValue, endValue), duration);
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration) {
            return Vector(target, () => target.localScale, v => target.localScale = v, endValue, duration);
        }

        public static Tweener DOScaleX(this Transform target, float endValue, float duration) {
            return Float(target, () => target.localScale.x, x => {
                Vector3 s = target.localScale;
                s.x = x;
                target.localScale = s;
            }, endValue, duration);
        }

        public static Tweener DOScaleY(this Transform target, float endValue, float duration) {
            return Float(target, () => target.localScale.y, y => {
                Vector3 s = target.localScale;
                s.y = y;
                target.localScale = s;
            }, endValue, duration);
        }

        /// <summary>Punches the scale towards start + punch and back, ending on the start scale.</summary>
        public static Tweener DOPunchScale(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1f) {
            // elasticity is ignored in this stub. In DOTween, it sets how far the scale swings
            // back past its start before settling.
            Vector3 start = default;
            return TweenManager.Add(new CustomTweener(target, duration,
                () => start = target.localScale,
                t => {
                    float wave = t >= 1f ? 0f : (float)(Math.Sin(t * Math.Max(1, vibrato) * Math.PI) * (1.0 - t));
                    target.localScale = start + punch * wave;
                }));
        }

        //## Transform: rotate

        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode) {
            return Rotate(target, () => target.rotation, q => target.rotation = q, endValue, duration, mode);
        }

        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode) {
            return Rotate(target, () => target.localRotation, q => target.localRotation = q, endValue, duration, mode);
        }

        //## Camera

        public static Tweener DOOrthoSize(this Camera target, float endValue, float duration) {
            return Float(target, () => target.orthographicSize, v => target.orthographicSize = v, endValue, duration);
        }

        //## Material

        public static Tweener DOColor(this Material target, Color endValue, string property, float duration) {
            return TweenManager.Add(new ValueTweener<Color>(target, () => target.GetColor(property),
                c => target.SetColor(property, c), endValue, duration, Lerps.Color));
        }

        public static Tweener DOFade(this Material target, float endValue, string property, float duration) {
            return Float(target, () => target.GetColor(property).a, a => {
                Color c = target.GetColor(property);
                c.a = a;
                target.SetColor(property, c);
            }, endValue, duration);
        }

        public static Tweener DOFloat(this Material target, float endValue, string property, float duration) {
            return Float(target, () => target.GetFloat(property), v => target.SetFloat(property, v), endValue, duration);
        }

        //## Helpers

        internal static Tweener Float(object target, Func<float> getter, Action<float> setter, float endValue, float duration) {
            return TweenManager.Add(new ValueTweener<float>(target, getter, setter, endValue, duration, Lerps.Float));
        }

        private static Tweener Vector(object target, Func<Vector3> getter, Action<Vector3> setter, Vector3 endValue, float duration) {
            return TweenManager.Add(new ValueTweener<Vector3>(target, getter, setter, endValue, duration, Lerps.Vector3));
        }

        private static Tweener BlendableMove(Transform target, Vector3 byValue, float duration, bool local) {
            Vector3 applied = Vector3.zero;
            return TweenManager.Add(new CustomTweener(target, duration,
                () => applied = Vector3.zero,
                t => {
                    Vector3 offset = byValue * t;
                    if (local) {
                        target.localPosition += offset - applied;
                    } else {
                        target.position += offset - applied;
                    }
                    applied = offset;
                }));
        }

        // FastBeyond360 turns through the euler angles as given (4 x 360 spins four times);
        // WorldAxisAdd adds the angles, around the world axes, to the start rotation.
        private static Tweener Rotate(Transform target, Func<Quaternion> getter, Action<Quaternion> setter, Vector3 endValue, float duration, RotateMode mode) {
            Quaternion start = Quaternion.identity;
            Vector3 startEuler = Vector3.zero;
            return TweenManager.Add(new CustomTweener(target, duration,
                () => {
                    start = getter();
                    startEuler = start.eulerAngles;
                },
                t => {
                    if (mode == RotateMode.WorldAxisAdd) {
                        Vector3 angles = endValue * t;
                        setter(Quaternion.Euler(angles.x, angles.y, angles.z) * start);
                    } else {
                        Vector3 angles = Lerps.Vector3(startEuler, endValue, t);
                        setter(Quaternion.Euler(angles.x, angles.y, angles.z));
                    }
                }));
        }
    }
}
