// Stand-in for Rewired's Rewired.Integration.UnityUI.RewiredStandaloneInputModule, written for this
// project from the game's calls: the EventSystem's input module, of which the game reads the
// navigation repeat rate. Input reaches the UI through EventSystem's SendMove/SendSubmit/SendClick.
using UnityEngine.EventSystems;

namespace Rewired.Integration.UnityUI {
    public class RewiredStandaloneInputModule : BaseInputModule {
        /// <summary>Navigation moves repeated per second while held (InGameNavigationController divides by it).</summary>
        public float inputActionsPerSecond { get; set; } = 10f;
    }
}
