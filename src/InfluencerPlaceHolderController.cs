/*
 * Marks a map spot with an id and radius and also runs in edit mode. InstanciateInfluencer spawns
 * the influencer prefab as its child, copies both values into it and hides the background.
 */
using UnityEngine;

[ExecuteInEditMode]
public class InfluencerPlaceHolderController : MonoBehaviour
{
    [SerializeField] private int _id;
    [SerializeField] private GameObject _bg;
    [SerializeField] private float _radius;

    private float _lastKnownRadius;

    public int ID
    {
        get => _id;
    }

    public float Radius
    {
        get => _radius;
    }

    public InfluencerController Influencer { get; private set; }

    public Vector2 Coord
    {
        get => transform.position;
    }

    void Awake()
    {
    }

    private void Update()
    {
    }

    public void InstanciateInfluencer()
    {
        var influencerGO = Instantiate(ScriptableObjectsManager.PrefabLibrary.InfluencerPrefab,
            transform.position, Quaternion.identity, transform);
        Influencer = influencerGO.GetComponent<InfluencerController>();
        Influencer.ID = _id;
        // SetRadius reads the parent's scale, which exists because the prefab was just
        // instantiated under this transform.
        Influencer.SetRadius(_radius);

        _bg.SetActive(false);
    }
}
