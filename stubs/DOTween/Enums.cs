// Stand-in for DOTween's enums (DG.Tweening), written for this project from the game's calls:
// only the values the code names (plus the zero value of a parameter default).
namespace DG.Tweening {
    /// <summary>Stored by SetEase and ignored: every tween of the stand-in is linear.</summary>
    public enum Ease {
        Linear,
        InSine,
        OutSine,
        InOutSine,
        InQuad,
        OutCirc,
        InOutExpo,
        OutBack,
        OutBounce,
        InOutElastic
    }

    public enum LoopType {
        Restart,
        Yoyo
    }

    public enum PathType {
        CatmullRom
    }

    public enum PathMode {
        Full3D
    }

    public enum RotateMode {
        FastBeyond360,
        WorldAxisAdd
    }

    public enum ScrambleMode {
        None,
        Numerals
    }

    public enum UpdateType {
        Normal
    }
}
