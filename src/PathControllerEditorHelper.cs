using UnityEngine;

[RequireComponent(typeof(PathController))]
public class PathControllerEditorHelper : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
    }

    public float MaxEntryDistanceBeforeRedAlert = .2f;
    public float DistanceOffset = .05f;
}
