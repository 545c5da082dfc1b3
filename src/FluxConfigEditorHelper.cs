using UnityEngine;

[RequireComponent(typeof(WalkerEmitterController))]
class FluxConfigEditorHelper : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
    }
}
