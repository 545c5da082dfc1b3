// Stand-in for Unity's UnityEngine.Events (UnityEvent, UnityEvent<T0>, UnityAction), written for
// this project from the game's calls: listeners are kept in a list and called in order by Invoke.
using System;
using System.Collections.Generic;
using StandIn;

namespace UnityEngine.Events {
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    [Serializable]
    public abstract class UnityEventBase : IDeepCopy {
        // Delegates only: the loader and Instantiate never see them as serialized data.
        private List<Delegate> _calls = new List<Delegate>();

        internal void AddCall(Delegate call) {
            if (call != null) {
                _calls.Add(call);
            }
        }

        // A copy, so that a listener added or removed during Invoke doesn't change this call.
        internal Delegate[] Calls() {
            return _calls.ToArray();
        }

        /// <summary>Instantiate gives the clone its own list, with the original's listeners.</summary>
        public object DeepCopy() {
            UnityEventBase copy = (UnityEventBase)MemberwiseClone();
            copy._calls = new List<Delegate>(_calls);
            return copy;
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase {
        public void AddListener(UnityAction call) {
            AddCall(call);
        }

        public void Invoke() {
            foreach (Delegate call in Calls()) {
                ((UnityAction)call)();
            }
        }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase {
        public void AddListener(UnityAction<T0> call) {
            AddCall(call);
        }

        public void Invoke(T0 arg0) {
            foreach (Delegate call in Calls()) {
                ((UnityAction<T0>)call)(arg0);
            }
        }
    }
}
