using UnityEngine;

public class InfluencersEditorHelper : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
    }
}
