/*
 * Asset for one map entry: title, ID, vignette, music and an ordered list of milestoned maps, with
 * lookups by MapID, by position and by the next milestone.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[System.Serializable]
[CreateAssetMenu(fileName = "MapEntryConfigSO", menuName = "Scriptable Objects/Map Entry Config SO")]
public class MapEntryConfigSO : ScriptableObject
{
    [SerializeField]
    private string _title;
    public string ID;
    public Sprite Vignette;
    public AudioClip Music;
    public List<MapConfigSO> MilestonedMaps;

    public string Title {get{return _title;}}

    public MapConfigSO GetMilestonedMapConfig(MapID mapID)
    {
        MapConfigSO config = null;
        if (mapID != null)
        {
            // Null when MilestonedMaps is null or nothing matches; throws if two maps share the
            // MapID.
            config = MilestonedMaps?.SingleOrDefault(e=> e.MapID.Equals(mapID));
        }
        return config;
    }

    public MapConfigSO TryToGetUniqueMapConfig()
    {
        if(MilestonedMaps != null && MilestonedMaps.Count > 0)
        {
            // The TUTO01 entry counts as unique even with several maps, and returns its first one.
            if(MilestonedMaps.Count == 1 || ID == "TUTO01")
            {
                return MilestonedMaps[0];
            }
        }
        return null;
    }

    public MapConfigSO GetNextMilestonedMapConfig(MapID wonMapID)
    {
        if(MilestonedMaps == null || !MilestonedMaps.Exists(e=> e.MapID.Equals(wonMapID)))
        {
            return null;
        }
        else
        {
            // Picks the map whose milestone is one above the won map's; gives null when no map has
            // that milestone.
            return MilestonedMaps.SingleOrDefault(e => e.MapID.Milestone == wonMapID.Milestone + 1);
        }
    }

    public MapConfigSO GetFirstMilestonedMap()
    {
        if(MilestonedMaps != null && MilestonedMaps.Count > 0)
        {
            return MilestonedMaps[0];
        }
        return null;
    }
}
