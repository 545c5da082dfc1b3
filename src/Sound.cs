using UnityEngine;

using DA = DG.DeAudio.DeAudioGroupId;
using dotAccess = DG.DeAudio.DeAudioClipData;

[System.Serializable]
public class Sound
{
    public dotAccess Clip = new dotAccess(DA.FX, true);
    public bool SingleInstance;

    [Range(0, 2)] public float PitchVariation;

    [ConditionalHide("SingleInstance", true, Inverse = true)]
    [Tooltip("Forbid to play again this sound if it has been started less than LockDuration seconds ago.\nIt will be ignored if SingleInstance is checked.")]
    public float LockDuration = 0.25f;
    [System.NonSerialized] public bool IsLocked;
}
