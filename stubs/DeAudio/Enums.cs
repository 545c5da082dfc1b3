// Stand-in for DeAudio's enums (DG.DeAudio), written for this project from the game's calls:
// the values are the names the code uses.
namespace DG.DeAudio {
    public enum DeAudioGroupId {
        MUSIC,
        AMBIENCE,
        EFFECTS,
        FX
    }

    /// <summary>What a fade does to the group's sources when it ends.</summary>
    public enum FadeBehaviour {
        NONE,
        STOP,
        STOP_AND_REWIND
    }
}
