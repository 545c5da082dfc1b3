// Stand-in for Unity UI's UnityEngine.EventSystems.BaseInputModule, written for this project: the
// base of the input module the EventSystem reports as its currentInputModule. Input is not read
// here: the host sends navigation and clicks through EventSystem's SendMove/SendSubmit/SendClick.
namespace UnityEngine.EventSystems {
    public abstract class BaseInputModule : UIBehaviour {
    }
}
