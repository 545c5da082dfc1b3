/*
 * Wraps DeAudio playback for sound effects, music and the ambience group, taking clips and mixer
 * snapshots from ScriptableObjectsManager.Audio. Effect requests go through PlaySound, which
 * honours the sound toggle, randomizes pitch and can lock a Sound for a while so rapid repeats are
 * skipped; coroutines later release those locks. Music calls record the playing clip in
 * _currentMusic, so asking for the clip that is already current does nothing. The music and sound
 * toggles are stored in PlayerPrefs and loaded in Awake.
 */
using System;
using System.Collections;
using DG.DeAudio;
using DG.Tweening;
using UnityEngine;

[DisallowMultipleComponent]
public class SoundManager : MonoBehaviour
{
    /// <summary>
    /// PlayerPrefs keys; the stored int is 1 for on and 0 for off.
    /// </summary>
    public const string IS_MUSIC_ON = "IsMusicOn";
    public const string IS_SOUND_ON = "IsSoundOn";

    private static Coroutine _randomSoundsCoroutine;
    private AudioClip _currentMusic;
    private bool _isAmbientGroupMuting; //used to avoid multiple coroutines
    /// <summary>
    /// Set by UnMuteAmbientGroup and AbortMuteAmbientGroup; the running DoMuteAmbientGroup clears
    /// both when it starts and polls them every frame.
    /// </summary>
    private bool _unMuteAmbientGroup;
    private bool _abortMuteAmbientGroup;
    /// <summary>
    /// Both flags default to on until LoadPreferences overwrites them from PlayerPrefs.
    /// </summary>
    private bool _isMusicOn = true;
    private bool _isSoundOn = true;

    public bool IsMusicOn => _isMusicOn;
    public bool IsSoundOn => _isSoundOn;

    private void Awake() { LoadPreferences(); }

    public void SetDay(float duration = 1.5f)
    {
        // Switches the mixer to the "Day" snapshot over duration seconds; FadeOutInMusic passes 0
        // for an instant switch.
        ScriptableObjectsManager.Audio.Mixer.FindSnapshot("Day").TransitionTo(duration);
    }

    public void SetNight(float duration = 1.5f)
    {
        ScriptableObjectsManager.Audio.Mixer.FindSnapshot("Night").TransitionTo(duration);
    }

    public void PlayButtonSound() { PlaySound(ScriptableObjectsManager.Audio.Button); }

    public void PlayNegativeSound() { PlaySound(ScriptableObjectsManager.Audio.Negative); }

    public void PlayAddAwaitingActionSound() { PlaySound(ScriptableObjectsManager.Audio.AddAwaitingAction); }

    public void PlayPerformAwaitingActionSound() { PlaySound(ScriptableObjectsManager.Audio.PerformAwaitingAction); }

    public void PlayDailySummarySound() { PlaySound(ScriptableObjectsManager.Audio.DailySummary); }

    public void PlayStartBrowsingShopSound() { PlaySound(ScriptableObjectsManager.Audio.StartBrowsingShop); }

    public void PlayCurrentShopBrowsingChanged()
    {
        PlaySound(ScriptableObjectsManager.Audio.CurrentShopBrowsingChanged);
    }

    public void PlayBuyShopSound() { PlaySound(ScriptableObjectsManager.Audio.BuyShop); }

    public void PlayShowShopDetailSound() { PlaySound(ScriptableObjectsManager.Audio.ShowShopDetail); }

    public void PlayStopEditingShopSound() { PlaySound(ScriptableObjectsManager.Audio.StopEditingShop); }

    public void PlayNewBestScoreSound(float delay = 0.0f)
    {
        StartCoroutine(DoPlaySoundAfterDelay(ScriptableObjectsManager.Audio.NewBestScore, delay));
    }

    /// <summary>
    /// The result is a fixed pitch, so clip pitch and variation are ignored: speed 0 gives 1.0 and
    /// speed 2 gives 1.4.
    /// </summary>
    public void PlayPlaySound(int speed = 0) { PlaySound(ScriptableObjectsManager.Audio.Play, 1 + speed * 0.2f); }

    /// <summary>
    /// Coroutine that fades the ambience group out, keeps it silent until released, then restores
    /// the volume it had before. While one is running, another call finishes at once without
    /// effect. The caller must start it with StartCoroutine.
    /// </summary>
    public IEnumerator DoMuteAmbientGroup(float fadeDuration = 0.3f)
    {
        if(!_isAmbientGroupMuting)
        {
            _isAmbientGroupMuting = true;
            _unMuteAmbientGroup = false;
            _abortMuteAmbientGroup = false;

            // Read before the fade so the group returns to its pre-mute level rather than to zero.
            var ambientGroupVolume = DeAudioManager.GetAudioGroup(DeAudioGroupId.AMBIENCE).volume;
            FadeOut(DeAudioGroupId.AMBIENCE, fadeDuration, FadeBehaviour.NONE);
            yield return new WaitForSeconds(fadeDuration);

            // UnMuteAmbientGroup ends the wait with a fade back in; AbortMuteAmbientGroup ends it
            // with an instant restore.
            while(!_unMuteAmbientGroup && !_abortMuteAmbientGroup)
            {
                yield return null;
            }

            if(_abortMuteAmbientGroup)
            {
                // The abort path waits for the end of the frame, then sets the volume directly
                // with no fade.
                yield return new WaitForEndOfFrame();
                SetVolume(DeAudioGroupId.AMBIENCE, ambientGroupVolume);
            }
            else
            {
                FadeIn(DeAudioGroupId.AMBIENCE, ambientGroupVolume, fadeDuration);
                yield return new WaitForSeconds(fadeDuration);
            }

            // Cleared only after the restore finishes, so a mute requested during the fade-in is
            // ignored.
            _isAmbientGroupMuting = false;
        }
    }

    public void UnMuteAmbientGroup() { _unMuteAmbientGroup = true; }

    public void AbortMuteAmbientGroup() { _abortMuteAmbientGroup = true; }

    /// <summary>
    /// FadeIn first sets AMBIENCE to 0, so the whole group rises from silence to volume over 3
    /// seconds.
    /// </summary>
    public void PlayRainSound(float volume)
    {
        PlaySound(ScriptableObjectsManager.Audio.Rain);
        FadeIn(DeAudioGroupId.AMBIENCE, volume, 3.0f);
    }

    public void StopRainSound(float duration = 3.0f)
    {
        // Skipped when the sound toggle is off.
        if(_isSoundOn)
        {
            FadeOut(DeAudioGroupId.AMBIENCE, duration, FadeBehaviour.STOP);
        }
    }

    public void PlayThunderSound() { PlaySound(ScriptableObjectsManager.Audio.Thunder); }

    public void PlayElectricalBzzSound() { PlaySound(ScriptableObjectsManager.Audio.ElectricalBzz); }

    public void PlaySpecialInteractableAreaSound()
    {
        PlaySound(ScriptableObjectsManager.Audio.SpecialInteractableAreaSound);
    }

    public void PlayMusic(AudioClip musicAudioClip, float volume = 1f)
    {
        // Playback is skipped when music is off or the clip is already current; otherwise it loops
        // on MUSIC at pitch 1.
        if(_isMusicOn && _currentMusic != musicAudioClip)
        {
            DeAudioManager.Play(DeAudioGroupId.MUSIC, musicAudioClip, volume, 1f, true);
            _currentMusic = musicAudioClip;
        }
    }

    public AudioClip CurrentMusic => _currentMusic;

    /// <summary>
    /// When the sound toggle is off this returns silently; a missing Sound or clip logs a warning.
    /// A locked Sound is skipped unless skipIfLocked is false. Pitch is fixedPitch if given,
    /// otherwise the clip pitch plus a random offset within half of PitchVariation either side:
    /// pitch 1 with variation 0.2 gives 0.9 to 1.1.
    /// </summary>
    private void PlaySound(Sound sound, float? fixedPitch = null, bool skipIfLocked = true)
    {
        if(!_isSoundOn) { return; }

        if(sound == null || sound.Clip == null || sound.Clip.clip == null)
        {
            DebugHelper.LogWarning("sound is null");
            return;
        }

        if(!sound.IsLocked || !skipIfLocked)
        {
            var pitch = 0.0f;
            if(fixedPitch != null)
            {
                pitch = (float) fixedPitch;
            }
            else
            {
                pitch = sound.Clip.pitch;
                if(sound.PitchVariation > 0.0f)
                {
                    pitch += UnityEngine.Random.Range(-sound.PitchVariation / 2, sound.PitchVariation / 2);
                }
            }

            var volume = sound.Clip.volume;
            DeAudioManager.Play(sound.Clip.groupId, sound.Clip.clip, volume, pitch, sound.Clip.loop);

            // Single-instance sounds lock for the clip length, others for LockDuration, capped
            // just below the clip length: LockDuration 3 on a 2 s clip becomes 1.98 s. A result of
            // 0 or less leaves the sound unlocked.
            var unlockDuration = sound.SingleInstance ? sound.Clip.clip.length : sound.LockDuration;
            if(unlockDuration > sound.Clip.clip.length)
            {
                unlockDuration = sound.Clip.clip.length - 0.02f;
            }

            if(unlockDuration > 0.0f)
            {
                StartCoroutine(DoUnlockSoundAfterDuration(sound, unlockDuration));
                sound.IsLocked = true;
            }
        }
    }

    private void PlaySoundAtTempo(Sound sound, float originalBPM, float newBPM, bool skipIfLocked = true)
    {
        // The tempo ratio becomes the fixed pitch: a 120 BPM clip played at 150 BPM gets pitch
        // 1.25. originalBPM must be nonzero.
        var pitch = newBPM / originalBPM;
        PlaySound(sound, pitch, skipIfLocked);
    }

    /// <summary>
    /// sound and sound.Clip must be non-null here. Without an AudioClip the delay is skipped and
    /// nothing plays; otherwise PlaySound runs after delay seconds and respects the lock.
    /// </summary>
    public IEnumerator DoPlaySoundAfterDelay(Sound sound, float delay, float? fixedPitch = null)
    {
        if(sound.Clip.clip != null)
        {
            yield return new WaitForSeconds(delay);
            PlaySound(sound, fixedPitch);
        }

        yield return null;
    }

    /// <summary>
    /// Plays nbTimes regardless of the lock, raising pitch by pitchIncrement each time: base 1 with
    /// increment 0.1 over three plays gives 1.0, 1.1 and 1.2. It also waits once more after the
    /// last play.
    /// </summary>
    private IEnumerator DoPlaySoundMultipleTimes(
        Sound sound,
        int nbTimes,
        float durationBetweenSounds,
        float pitchIncrement = 0.0f)
    {
        for(var i = 0; i < nbTimes; i++)
        {
            PlaySound(sound, sound.Clip.pitch + i * pitchIncrement, false);
            yield return new WaitForSeconds(durationBetweenSounds);
        }
    }

    /// <summary>
    /// Tweens the group pitch with DOTween from its first source's current pitch to the target, so
    /// the group needs at least one source.
    /// </summary>
    private void ChangePitch(DeAudioGroupId audioGroupId, float pitch, float duration)
    {
        var audioGroup = DeAudioManager.GetAudioGroup(audioGroupId);

        DOTween.To(
            x =>
            {
                DeAudioManager.ChangePitch(audioGroupId, x);
            },
            audioGroup.sources[0].pitch,
            pitch,
            duration);
    }

    private void PlayRandomSounds(Sound[] sounds, float minFrequency, float maxFrequency)
    {
        // The handle is kept so StopRandomSounds can stop this coroutine.
        _randomSoundsCoroutine = StartCoroutine(DoPlayRandomSounds(sounds, minFrequency, maxFrequency));
    }

    private void StopRandomSounds()
    {
        if(_randomSoundsCoroutine != null)
        {
            StopCoroutine(_randomSoundsCoroutine);
        }
    }

    /// <summary>
    /// An empty array ends at once. Otherwise it waits a random time between minFrequency and
    /// maxFrequency, plays a randomly chosen entry, then waits for that clip's length.
    /// </summary>
    private IEnumerator DoPlayRandomSounds(Sound[] sounds, float minFrequency, float maxFrequency)
    {
        if(sounds.Length > 0)
        {
            var waitTime = UnityEngine.Random.Range(minFrequency, maxFrequency);
            yield return new WaitForSeconds(waitTime);

            var index = UnityEngine.Random.Range(0, sounds.Length);
            var sound = sounds[index];
            PlaySound(sound);
            yield return new WaitForSeconds(sound.Clip.clip.length);
        }
    }

    public void StopAll() { DeAudioManager.Stop(); }

    /// <summary>
    /// Only AMBIENCE and EFFECTS are stopped; music keeps playing.
    /// </summary>
    public void StopSounds()
    {
        Stop(DeAudioGroupId.AMBIENCE);
        Stop(DeAudioGroupId.EFFECTS);
    }

    private void Stop(DeAudioGroupId groupId) { DeAudioManager.Stop(groupId); }

    public void PauseMusic() { DeAudioManager.Pause(DeAudioGroupId.MUSIC); }

    /// <summary>
    /// The same clip resumes from where it paused; a different clip is started through PlayMusic,
    /// which is skipped when music is off. In both cases MUSIC then fades from 0 to full volume
    /// over 0.5 s.
    /// </summary>
    public void ResumeMusic(AudioClip musicAudioClip)
    {
        if(_currentMusic == musicAudioClip)
        {
            DeAudioManager.Resume(DeAudioGroupId.MUSIC);
        }
        else
        {
            PlayMusic(musicAudioClip);
        }

        FadeIn(DeAudioGroupId.MUSIC, 1, 0.5f);
    }

    public void CrossfadeMusicTo(AudioClip musicAudioClip, float volume = 1f)
    {
        if(_isMusicOn && _currentMusic != musicAudioClip)
        {
            // The new clip is recorded as soon as the crossfade starts, not when it ends.
            DeAudioManager.Crossfade(DeAudioGroupId.MUSIC, musicAudioClip, volume, 1f, true, 1f, true, FadeBehaviour.STOP);
            _currentMusic = musicAudioClip;
        }
    }

    /// <summary>
    /// Fades music out, and only in the fade-out callback optionally snaps the mixer to Day, starts
    /// the new clip and fades it in. _currentMusic changes only inside that callback, through
    /// PlayMusic.
    /// </summary>
    public void FadeOutInMusic(
        AudioClip musicAudioClip,
        bool setDayBetweenMusics,
        float volume = 1f,
        float fadeOutDuration = 0.5f,
        float fadeInDuration = 0.5f)
    {
        if(_isMusicOn && _currentMusic != musicAudioClip)
        {
            DeAudioManager.FadeOut(
                DeAudioGroupId.MUSIC,
                fadeOutDuration,
                true,
                FadeBehaviour.STOP,
                () =>
                {
                    if(setDayBetweenMusics)
                    {
                        SetDay(0.0f);
                    }

                    PlayMusic(musicAudioClip);
                    FadeIn(DeAudioGroupId.MUSIC, volume, fadeInDuration);
                });
        }
    }

    public void StopMusic()
    {
        DeAudioManager.FadeOut(DeAudioGroupId.MUSIC, 0.5f, true, FadeBehaviour.STOP_AND_REWIND);
        // Cleared at once so that the next PlayMusic call starts playback even for the same clip.
        _currentMusic = null;
    }

    public void SetVolume(DeAudioGroupId groupId, float volume) { DeAudioManager.SetVolume(groupId, volume); }

    public void FadeIn(DeAudioGroupId groupId, float endVolume, float duration)
    {
        // The fade always starts from silence, whatever the group's current volume is.
        DeAudioManager.SetVolume(groupId, 0);
        DeAudioManager.FadeTo(groupId, endVolume, duration);
    }

    public void FadeOut(
        DeAudioGroupId groupId,
        float duration,
        FadeBehaviour onCompleteBehaviour = FadeBehaviour.STOP_AND_REWIND)
    {
        DeAudioManager.FadeOut(groupId, duration, true, onCompleteBehaviour);
    }

    /// <summary>
    /// A null sound is skipped. The unlock depends on this coroutine, so deactivating or destroying
    /// the manager's GameObject before it runs leaves the Sound locked.
    /// </summary>
    private IEnumerator DoUnlockSoundAfterDuration(Sound sound, float duration)
    {
        if(sound != null)
        {
            yield return new WaitForSeconds(duration);
            sound.IsLocked = false;
        }
    }

    /// <summary>
    /// Only the flag and PlayerPrefs change: music already playing keeps playing, and later
    /// PlayMusic and CrossfadeMusicTo calls are skipped while it is off.
    /// </summary>
    public void SetMusicOnOff(bool isOn)
    {
        _isMusicOn = isOn;
        PlayerPrefs.SetInt(IS_MUSIC_ON, Convert.ToInt16(_isMusicOn));
    }

    public void SetSoundOnOff(bool isOn)
    {
        _isSoundOn = isOn;
        PlayerPrefs.SetInt(IS_SOUND_ON, Convert.ToInt16(_isSoundOn));
    }

    private void LoadPreferences()
    {
        // A missing key is written as on, so on first run both toggles start on and are saved.
        if(PlayerPrefs.HasKey(IS_MUSIC_ON))
        {
            _isMusicOn = Convert.ToBoolean(PlayerPrefs.GetInt(IS_MUSIC_ON));
        }
        else
        {
            SetMusicOnOff(true);
        }

        if(PlayerPrefs.HasKey(IS_SOUND_ON))
        {
            _isSoundOn = Convert.ToBoolean(PlayerPrefs.GetInt(IS_SOUND_ON));
        }
        else
        {
            SetSoundOnOff(true);
        }
    }
}
