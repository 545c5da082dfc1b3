// Stand-in for Unity UI's UnityEngine.EventSystems.UIBehaviour, written for this project from the
// game's calls: the base of every UI component, with the lifecycle messages as protected virtuals
// so that UI components (and the game's ExtendedButton) can override them.
namespace UnityEngine.EventSystems {
    public abstract class UIBehaviour : MonoBehaviour {
        protected virtual void Awake() {
        }

        protected virtual void OnEnable() {
        }

        protected virtual void OnDisable() {
        }

        /// <summary>True while the component is enabled on an active object.</summary>
        public virtual bool IsActive() {
            return isActiveAndEnabled;
        }
    }
}
