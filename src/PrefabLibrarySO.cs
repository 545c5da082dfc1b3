/*
 * Asset referencing the prefabs for shops, influencers, construction smoke and weather effects:
 * rain, shooting stars, several thunder variants and snow.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "PrefabLibrarySO", menuName = "Scriptable Objects/Prefab Library SO")]
public class PrefabLibrarySO : ScriptableObject
{
    public GameObject ShopPrefab;
    
    public GameObject InfluencerPrefab;

    [Header("Deco")]
    public GameObject ConstructionSmokeEffectPrefab;

    [Header("Wheater")]
    public GameObject RaindropPrefab;
    public GameObject ShootingStarPrefab;
    public GameObject[] ThunderPrefabs;
    public GameObject SnowPrefab;
}
