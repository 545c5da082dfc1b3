/*
 * Serializable sound-effect settings: a DeAudio clip in the FX group, a pitch variation from 0 to
 * 2, and a replay lock that is hidden when SingleInstance is set.
 */
using UnityEngine;

using DG.DeAudio;

[System.Serializable]
public class Sound
{
    public DeAudioClipData Clip = new DeAudioClipData(DeAudioGroupId.FX, true);
    public bool SingleInstance;

    [Range(0, 2)] public float PitchVariation;

    [ConditionalHide("SingleInstance", true, Inverse = true)]
    [Tooltip("Forbid to play again this sound if it has been started less than LockDuration seconds ago.\nIt will be ignored if SingleInstance is checked.")]
    public float LockDuration = 0.25f;
    /// <summary>
    /// Runtime-only flag, left out of serialization.
    /// </summary>
    [System.NonSerialized] public bool IsLocked;
}
