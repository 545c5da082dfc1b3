// Part of the stand-in for Unity, written for this project: runs coroutines on the simulated clock.
// A yield of null waits a frame, WaitForSeconds scaled time, WaitForEndOfFrame the frame's end,
// a Coroutine or AsyncOperation its end, a WaitCondition its condition; an IEnumerator runs nested.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace StandIn {
    /// <summary>A yield instruction that waits until a condition holds (used by the tween stand-in).</summary>
    public sealed class WaitCondition : YieldInstruction {
        internal readonly Func<bool> _isDone;

        public WaitCondition(Func<bool> isDone) {
            _isDone = isDone;
        }
    }

    internal static class Coroutines {
        private static readonly List<Coroutine> s_running = new List<Coroutine>();
        private static int s_phase;

        public static Coroutine Start(MonoBehaviour owner, IEnumerator routine) {
            if (routine == null) {
                throw new NullReferenceException("routine is null");
            }
            if (!owner.gameObject.activeInHierarchy) {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine(owner, routine);
            s_running.Add(c);
            Advance(c);
            return c;
        }

        public static void Stop(Coroutine c) {
            if (c != null && !c._done) {
                Finish(c);
            }
        }

        public static void StopAll(MonoBehaviour owner) {
            foreach (Coroutine c in s_running.ToArray()) {
                if (c._owner == owner) {
                    Finish(c);
                }
            }
        }

        public static void Clear() {
            s_running.Clear();
        }

        public static void ResumeAfterUpdate() {
            s_phase++;
            foreach (Coroutine c in s_running.ToArray()) {
                if (c._done || c._wait is WaitForEndOfFrame) {
                    continue;
                }
                if (IsReady(c)) {
                    Advance(c);
                }
            }
        }

        public static void ResumeAtEndOfFrame() {
            s_phase++;
            foreach (Coroutine c in s_running.ToArray()) {
                if (!c._done && c._wait is WaitForEndOfFrame && c._yieldPhase < s_phase) {
                    Advance(c);
                }
            }
        }

        private static bool IsReady(Coroutine c) {
            object wait = c._wait;
            if (wait is WaitForSeconds) {
                return Time.s_time + 1e-7 >= c._until;
            }
            if (wait is Coroutine other) {
                return other._done;
            }
            if (wait is AsyncOperation op) {
                return op.isDone;
            }
            if (wait is WaitCondition condition) {
                return condition._isDone();
            }
            // Any yield not matched above, including a WaitForFixedUpdate, just waits for the next
            // frame's resume after Update. Unity resumes a WaitForFixedUpdate after the next
            // FixedUpdate instead.
            return c._yieldFrame < Time.s_frameCount;
        }

        private static bool IsReadyAtOnce(object wait) {
            return (wait is Coroutine other && other._done)
                || (wait is AsyncOperation op && op.isDone)
                || (wait is WaitCondition condition && condition._isDone());
        }

        private static void Advance(Coroutine c) {
            while (!c._done) {
                if (c._owner == null || !c._owner.gameObject.activeInHierarchy) {
                    Finish(c);
                    return;
                }
                IEnumerator top = c._stack.Peek();
                bool moved;
                try {
                    moved = top.MoveNext();
                } catch (Exception e) {
                    Debug.LogException(e, c._owner);
                    Finish(c);
                    return;
                }
                if (!moved) {
                    c._stack.Pop();
                    if (c._stack.Count == 0) {
                        Finish(c);
                        return;
                    }
                    continue;
                }
                object yielded = top.Current;
                if (yielded is IEnumerator nested) {
                    c._stack.Push(nested);
                    continue;
                }
                if (IsReadyAtOnce(yielded)) {
                    continue;
                }
                c._wait = yielded;
                c._yieldFrame = Time.s_frameCount;
                c._yieldPhase = s_phase;
                if (yielded is WaitForSeconds seconds) {
                    c._until = Time.s_time + seconds._seconds;
                }
                return;
            }
        }

        private static void Finish(Coroutine c) {
            c._done = true;
            s_running.Remove(c);
            foreach (Coroutine waiter in s_running.ToArray()) {
                if (!waiter._done && waiter._wait == c) {
                    Advance(waiter);
                }
            }
        }
    }
}
