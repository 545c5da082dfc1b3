using UnityEngine;

[RequireComponent(typeof(WalkerEmitterController))]
public class WalkerEmitterControllerEditorHelper : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
    }
}
