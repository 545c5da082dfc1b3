using UnityEngine;

public class WalkerEmittersEditorHelper : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
    }
}
