// Stand-in for Unity's yield instructions and Coroutine, written for this project from the game's
// calls. StandIn.Coroutines runs them on the simulated clock.
using System.Collections;
using System.Collections.Generic;
using StandIn;

namespace UnityEngine {
    public class YieldInstruction {
    }

    public sealed class WaitForSeconds : YieldInstruction {
        internal readonly float _seconds;

        public WaitForSeconds(float seconds) {
            _seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction {
    }

    public abstract class CustomYieldInstruction : IEnumerator {
        public abstract bool keepWaiting { get; }

        public object Current {
            get { return null; }
        }

        public bool MoveNext() {
            return keepWaiting;
        }

        public void Reset() {
        }
    }

    public class WaitForSecondsRealtime : CustomYieldInstruction {
        private readonly float _waitTime;
        private float _waitUntil = -1f;

        public WaitForSecondsRealtime(float time) {
            _waitTime = time;
        }

        public override bool keepWaiting {
            get {
                if (_waitUntil < 0f) {
                    _waitUntil = Time.realtimeSinceStartup + _waitTime;
                }
                return Time.realtimeSinceStartup < _waitUntil;
            }
        }
    }

    public sealed class Coroutine : YieldInstruction {
        internal readonly MonoBehaviour _owner;
        internal readonly Stack<IEnumerator> _stack = new Stack<IEnumerator>();
        internal object _wait;
        internal int _yieldFrame;
        internal int _yieldPhase;
        internal double _until;
        internal bool _done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine) {
            _owner = owner;
            _stack.Push(routine);
        }
    }

    public class AsyncOperation : YieldInstruction {
        public bool isDone { get; internal set; }
        public float progress { get; internal set; }
        public bool allowSceneActivation { get; set; } = true;
    }
}
