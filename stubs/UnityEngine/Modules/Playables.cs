// Stand-in for Unity's UnityEngine.Playables.PlayableDirector, written for this project from the
// game's calls. There are no Timeline assets: the builder gives the director its duration and its
// signals (AddSignal, in place of Timeline signal receivers); the director plays over game time,
// calls each signal when its time is reached and raises `stopped` at the end.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.Playables {
    public enum PlayState {
        Paused,
        Playing
    }

    /// <summary>Which clock the director follows (set by the builder, as in the director's asset).</summary>
    public enum DirectorUpdateMode {
        GameTime = 1,
        UnscaledGameTime = 2
    }

    public class PlayableDirector : Behaviour {
        // [Serializable] so that Instantiate copies each signal and re-points Target at the clone.
        [Serializable]
        private sealed class Signal {
            public double At;
            public Action Callback;
            public Object Target;
            public bool Fired;
        }

        private List<Signal> _signals = new List<Signal>();
        // True from Play until Stop (or the end): Pause keeps it, so Play resumes where it paused.
        private bool _running;

        public event Action<PlayableDirector> stopped;

        public bool playOnAwake { get; set; } = true;
        public DirectorUpdateMode timeUpdateMode { get; set; } = DirectorUpdateMode.GameTime;
        /// <summary>Length of the timeline in seconds; set by the builder.</summary>
        public double duration { get; set; }
        public double time { get; private set; }
        public PlayState state { get; private set; } = PlayState.Paused;

        /// <summary>Host-facing: calls <paramref name="callback"/> when playback reaches <paramref name="time"/> seconds.</summary>
        public void AddSignal(float time, Action callback) {
            // Kept in time order; signals at the same time fire in the order they were added.
            int index = _signals.FindLastIndex(s => s.At <= time) + 1;
            _signals.Insert(index, new Signal { At = time, Callback = callback, Target = callback?.Target as Object });
        }

        public void Play() {
            if (state == PlayState.Playing) {
                return;
            }
            if (!_running) {
                time = 0;
                ResetSignals();
                _running = true;
            }
            state = PlayState.Playing;
        }

        public void Pause() {
            state = PlayState.Paused;
        }

        public void Stop() {
            if (!_running) {
                return;
            }
            _running = false;
            state = PlayState.Paused;
            time = 0;
            ResetSignals();
            stopped?.Invoke(this);
        }

        // Play On Awake plays whenever the component becomes enabled; disabling it stops playback.
        private void OnEnable() {
            if (playOnAwake) {
                Play();
            }
        }

        private void OnDisable() {
            Stop();
        }

        private void Update() {
            if (!_running || state != PlayState.Playing) {
                return;
            }
            time += timeUpdateMode == DirectorUpdateMode.UnscaledGameTime ? Time.unscaledDeltaTime : Time.deltaTime;
            FireSignals();
            if (_running && state == PlayState.Playing && time >= duration) {
                Stop();
            }
        }

        private void ResetSignals() {
            foreach (Signal s in _signals) {
                s.Fired = false;
            }
        }

        private void FireSignals() {
            double reached = Math.Min(time, duration);
            foreach (Signal s in _signals.ToArray()) {
                if (!_running || state != PlayState.Playing) {
                    return;
                }
                if (s.Fired || s.At > reached) {
                    continue;
                }
                s.Fired = true;
                try {
                    Invoke(s);
                } catch (TargetInvocationException e) {
                    Debug.LogException(e.InnerException ?? e, this);
                } catch (Exception e) {
                    Debug.LogException(e, this);
                }
            }
        }

        // After Instantiate, Target is the clone of the callback's object: call the method on it.
        private static void Invoke(Signal s) {
            if (s.Callback == null) {
                return;
            }
            if (!ReferenceEquals(s.Target, null) && !ReferenceEquals(s.Target, s.Callback.Target)) {
                s.Callback.Method.Invoke(s.Target, null);
            } else {
                s.Callback();
            }
        }
    }
}
