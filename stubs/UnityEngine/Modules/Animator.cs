// Stand-in for Unity's UnityEngine.Animator, written for this project from the game's calls. No
// animation runs: Play records the state's name so that the host and tests can read it.
namespace UnityEngine {
    public class Animator : Behaviour {
        /// <summary>The name of the state last given to Play (null before any).</summary>
        public string CurrentState { get; private set; }

        public float speed { get; set; } = 1f;

        public void Play(string stateName) {
            CurrentState = stateName;
        }
    }
}
