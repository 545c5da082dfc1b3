// Stand-in for Unity's audio types (UnityEngine.AudioClip, AudioSource; UnityEngine.Audio.AudioMixer,
// AudioMixerSnapshot), written for this project from the game's calls. Nothing is heard: the values
// are stored and read back.
using System.Collections.Generic;

namespace UnityEngine {
    public class AudioClip : Object {
        /// <summary>Length in seconds. Settable so that the host can give its clips a length.</summary>
        public float length { get; set; }
    }

    public class AudioSource : Behaviour {
        public bool mute { get; set; }
    }
}

namespace UnityEngine.Audio {
    public class AudioMixer : Object {
        private readonly Dictionary<string, AudioMixerSnapshot> _snapshots = new Dictionary<string, AudioMixerSnapshot>();

        /// <summary>The snapshot last transitioned to (null before any transition).</summary>
        public AudioMixerSnapshot CurrentSnapshot { get; internal set; }

        /// <summary>Host-facing: gives the mixer a snapshot of that name (as the mixer asset would hold).</summary>
        public AudioMixerSnapshot AddSnapshot(string name) {
            AudioMixerSnapshot snapshot;
            if (!_snapshots.TryGetValue(name, out snapshot)) {
                snapshot = new AudioMixerSnapshot(this, name);
                _snapshots[name] = snapshot;
            }
            return snapshot;
        }

        /// <summary>The snapshot of that name, or null if the mixer has none.</summary>
        public AudioMixerSnapshot FindSnapshot(string name) {
            AudioMixerSnapshot snapshot;
            return _snapshots.TryGetValue(name, out snapshot) ? snapshot : null;
        }
    }

    public class AudioMixerSnapshot : Object {
        private readonly AudioMixer _mixer;

        internal AudioMixerSnapshot(AudioMixer mixer, string name) {
            _mixer = mixer;
            this.name = name;
        }

        // The mix is not simulated: the mixer simply records the snapshot as its current one.
        public void TransitionTo(float timeToReach) {
            _mixer.CurrentSnapshot = this;
        }
    }
}
