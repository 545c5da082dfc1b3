// Stand-in for DeAudio's DeAudioManager (DG.DeAudio), written for this project from the game's
// calls. No sound is made: the groups keep their state (volume, sources, clips, pitch), a
// non-looping clip stops when its length has played, and fades take their time on the tween
// stand-in and then call their onComplete (SoundManager starts the next track in one).
// FadeOut/FadeTo/SetVolume act on the group's volume; Crossfade fades the sources themselves.
// The host reads what plays with PlayingClips.
using System.Collections.Generic;
using DG.Tweening;
using StandIn;
using UnityEngine;

namespace DG.DeAudio {
    public class DeAudioManager : MonoBehaviour {
        private static readonly Dictionary<DeAudioGroupId, DeAudioGroup> s_groups = new Dictionary<DeAudioGroupId, DeAudioGroup>();

        static DeAudioManager() {
            Engine.Updated += AdvanceSources;
            Engine.Resetting += s_groups.Clear;
        }

        //#######################
        //## HOST INTERFACE
        //#######################

        /// <summary>The clips the group's sources are playing, oldest first (the last is the newest music).</summary>
        public static List<AudioClip> PlayingClips(DeAudioGroupId groupId) {
            List<AudioClip> clips = new List<AudioClip>();
            foreach (DeAudioSource source in GetAudioGroup(groupId).sources) {
                if (source.isPlaying) {
                    clips.Add(source.clip);
                }
            }
            return clips;
        }

        //#######################
        //## GAME INTERFACE
        //#######################

        public static DeAudioGroup GetAudioGroup(DeAudioGroupId groupId) {
            DeAudioGroup group;
            if (!s_groups.TryGetValue(groupId, out group)) {
                group = new DeAudioGroup();
                s_groups[groupId] = group;
            }
            return group;
        }

        public static DeAudioSource Play(DeAudioGroupId groupId, AudioClip clip, float volume, float pitch, bool loop) {
            DeAudioGroup group = GetAudioGroup(groupId);
            DeAudioSource source = group.sources.Find(s => s.IsIdle);
            if (source == null) {
                source = new DeAudioSource();
                group.sources.Add(source);
            } else {
                // Played again, the source goes to the end of the list: the newest last.
                group.sources.Remove(source);
                group.sources.Add(source);
            }
            TweenManager.Kill(source, false);
            source.clip = clip;
            source.volume = volume;
            source.pitch = pitch;
            source.loop = loop;
            source._time = 0f;
            source._paused = false;
            source.isPlaying = true;
            return source;
        }

        /// <summary>Fades the group's playing sources out (then applies the behaviour) while the new clip fades in.</summary>
        public static DeAudioSource Crossfade(DeAudioGroupId groupId, AudioClip clip, float volume, float pitch, bool loop,
                float fadeDuration, bool ignoreTimeScale, FadeBehaviour onfadeOutBehaviour) {
            DeAudioGroup group = GetAudioGroup(groupId);
            foreach (DeAudioSource old in group.sources.ToArray()) {
                if (old.IsIdle) {
                    continue;
                }
                DeAudioSource source = old;
                TweenManager.Kill(source, false);
                FadeValue(source, () => source.volume, v => source.volume = v, 0f, fadeDuration, ignoreTimeScale)
                    .OnComplete(() => ApplyBehaviour(source, onfadeOutBehaviour));
            }
            DeAudioSource fresh = Play(groupId, clip, 0f, pitch, loop);
            FadeValue(fresh, () => fresh.volume, v => fresh.volume = v, volume, fadeDuration, ignoreTimeScale);
            return fresh;
        }

        public static void FadeOut(DeAudioGroupId groupId, float duration, bool ignoreTimeScale, FadeBehaviour onCompleteBehaviour,
                TweenCallback onComplete = null) {
            FadeGroup(groupId, 0f, duration, ignoreTimeScale, onCompleteBehaviour, onComplete);
        }

        public static void FadeTo(DeAudioGroupId groupId, float to, float duration) {
            FadeGroup(groupId, to, duration, true, FadeBehaviour.NONE, null);
        }

        public static void SetVolume(DeAudioGroupId groupId, float volume) {
            DeAudioGroup group = GetAudioGroup(groupId);
            TweenManager.Kill(group, false);
            group.volume = volume;
        }

        public static void ChangePitch(DeAudioGroupId groupId, float pitch) {
            foreach (DeAudioSource source in GetAudioGroup(groupId).sources) {
                source.pitch = pitch;
            }
        }

        public static void Pause(DeAudioGroupId groupId) {
            foreach (DeAudioSource source in GetAudioGroup(groupId).sources) {
                if (source.isPlaying) {
                    source.isPlaying = false;
                    source._paused = true;
                }
            }
        }

        public static void Resume(DeAudioGroupId groupId) {
            foreach (DeAudioSource source in GetAudioGroup(groupId).sources) {
                if (source._paused) {
                    source._paused = false;
                    source.isPlaying = true;
                }
            }
        }

        /// <summary>Stops every source of every group.</summary>
        public static void Stop() {
            foreach (DeAudioGroupId groupId in new List<DeAudioGroupId>(s_groups.Keys)) {
                Stop(groupId);
            }
        }

        public static void Stop(DeAudioGroupId groupId) {
            foreach (DeAudioSource source in GetAudioGroup(groupId).sources) {
                TweenManager.Kill(source, false);
                source.Stop();
            }
        }

        //#######################
        //## INTERNALS
        //#######################

        private static void FadeGroup(DeAudioGroupId groupId, float to, float duration, bool ignoreTimeScale,
                FadeBehaviour behaviour, TweenCallback onComplete) {
            DeAudioGroup group = GetAudioGroup(groupId);
            TweenManager.Kill(group, false);
            FadeValue(group, () => group.volume, v => group.volume = v, to, duration, ignoreTimeScale)
                .OnComplete(() => {
                    foreach (DeAudioSource source in group.sources) {
                        ApplyBehaviour(source, behaviour);
                    }
                    onComplete?.Invoke();
                });
        }

        private static Tweener FadeValue(object target, System.Func<float> getter, System.Action<float> setter, float to,
                float duration, bool ignoreTimeScale) {
            return TweenManager.Add(new ValueTweener<float>(target, getter, setter, to, duration, Lerps.Float))
                .SetUpdate(ignoreTimeScale);
        }

        private static void ApplyBehaviour(DeAudioSource source, FadeBehaviour behaviour) {
            if (behaviour == FadeBehaviour.STOP || behaviour == FadeBehaviour.STOP_AND_REWIND) {
                source.Stop();
            }
        }

        // Audio plays on real time: a non-looping clip stops once its length has played at its pitch.
        private static void AdvanceSources() {
            float dt = Time.unscaledDeltaTime;
            foreach (DeAudioGroup group in s_groups.Values) {
                foreach (DeAudioSource source in group.sources) {
                    if (!source.isPlaying || source.loop) {
                        continue;
                    }
                    source._time += dt * System.Math.Abs(source.pitch);
                    float length = source.clip != null ? source.clip.length : 0f;
                    if (source._time >= length) {
                        source.Stop();
                    }
                }
            }
        }
    }
}
