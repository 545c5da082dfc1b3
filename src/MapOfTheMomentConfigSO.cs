/*
 * Asset pairing a map config with the entry ID it appears under and a calendar special-event type.
 */
using UnityEngine;

[System.Serializable]
[CreateAssetMenu(fileName = "MapOfTheMomentConfigSO", menuName = "Scriptable Objects/Map Of The Moment Config SO")]
public class MapOfTheMomentConfigSO : ScriptableObject
{
    public string EntryID;
    public MapConfigSO MapConfig;
    public CalendarSpecialEventTypeEnum CalendarEventType;
}
