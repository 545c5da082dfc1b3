// Stand-in for DeAudio's DeAudioGroup and DeAudioSource (DG.DeAudio), written for this project from
// the game's calls: state only. A group has a volume and its sources; a source holds what it plays.
using System.Collections.Generic;
using UnityEngine;

namespace DG.DeAudio {
    public class DeAudioGroup {
        public float volume { get; set; } = 1f;
        /// <summary>Never empty: a group starts with one idle source (the game reads sources[0].pitch).</summary>
        public List<DeAudioSource> sources = new List<DeAudioSource> { new DeAudioSource() };
    }

    public class DeAudioSource {
        internal bool _paused;
        /// <summary>Seconds played since the clip started (a non-looping clip stops at its length).</summary>
        internal float _time;

        public AudioClip clip { get; internal set; }
        /// <summary>True from Play until the clip ends or is stopped; false while paused.</summary>
        public bool isPlaying { get; internal set; }
        public bool loop { get; internal set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;

        internal bool IsIdle {
            get { return !isPlaying && !_paused; }
        }

        internal void Stop() {
            isPlaying = false;
            _paused = false;
            _time = 0f;
        }
    }
}
