// Stand-in for Unity UI's UnityEngine.EventSystems.BaseInputModule, written for this project: the
// base of the input module the EventSystem reports as its currentInputModule, and which it asks
// each frame to process the input (Rewired's module turns the UI actions into navigation events).
namespace UnityEngine.EventSystems {
    public abstract class BaseInputModule : UIBehaviour {
        /// <summary>Called by the current EventSystem once a frame.</summary>
        public abstract void Process();
    }
}
