// Stand-in for DeAudio's DeAudioClipData (DG.DeAudio), written for this project from the game's
// calls: the serialized settings of a sound (clip, group, volume, pitch, loop).
using System;
using UnityEngine;

namespace DG.DeAudio {
    [Serializable]
    public class DeAudioClipData {
        public AudioClip clip;
        public DeAudioGroupId groupId;
        public float volume = 1f;
        public float pitch = 1f;
        public bool loop;

        public DeAudioClipData() {
        }

        public DeAudioClipData(DeAudioGroupId groupId, bool allowGroupChange = true) {
            this.groupId = groupId;
        }
    }
}
