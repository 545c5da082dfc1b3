// Stand-in for Graphy's GraphyManager (Tayx.Graphy), written for this project from the game's
// code: the game's Tayx/Graphy/UI interfaces only name the two nested enums as parameter types,
// and use none of their values, so the enums are declared empty.
using UnityEngine;

namespace Tayx.Graphy {
    public class GraphyManager : MonoBehaviour {
        public enum ModuleState {
        }

        public enum ModulePosition {
        }
    }
}
