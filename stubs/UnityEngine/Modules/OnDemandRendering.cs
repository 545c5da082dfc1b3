// Stand-in for Unity's UnityEngine.Rendering.OnDemandRendering, written for this project from the
// game's calls: the value is kept, frames are not skipped.
namespace UnityEngine.Rendering {
    public class OnDemandRendering {
        public static int renderFrameInterval { get; set; } = 1;
    }
}
