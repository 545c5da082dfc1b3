// Stand-in for Unity's UnityEngine.CanvasGroup, written for this project from the game's calls:
// state only.
namespace UnityEngine {
    public class CanvasGroup : Behaviour {
        public float alpha { get; set; } = 1f;
        public bool interactable { get; set; } = true;
    }
}
