// Stand-in for Unity UI's layout components (UnityEngine.UI: HorizontalLayoutGroup, LayoutElement),
// written for this project: the game only finds them and their children; no layout is computed.
using UnityEngine.EventSystems;

namespace UnityEngine.UI {
    public abstract class LayoutGroup : UIBehaviour {
    }

    public abstract class HorizontalOrVerticalLayoutGroup : LayoutGroup {
    }

    public class HorizontalLayoutGroup : HorizontalOrVerticalLayoutGroup {
    }

    public class LayoutElement : UIBehaviour {
    }
}
