/*
 * Library of map entries, each with an ordered list of milestoned maps, plus a day/month calendar
 * that selects a map of the moment. SetupMapOfTheMoment stores the config of the latest calendar
 * item on or before today; until it has run, every map-of-the-moment getter returns its default.
 * Lookups find entries by ID or by MapID. Most of them can also match the map of the moment, but
 * only when its EntryID names the entry being searched. Obsolete map configs are kept apart and
 * exposed only as their MapIDs.
 */
using System;
using System.Linq;
using UnityEngine;
using System.Collections.Generic;

[CreateAssetMenu(fileName = "MapEntryConfigLibrarySO", menuName = "Scriptable Objects/MapEntryConfig Library SO")]
public class MapEntryConfigLibrarySO : ScriptableObject
{
    [SerializeField]
    private List<MapEntryConfigSO> _mapEntryConfigs = null;
    [SerializeField]
    private List<MotMCalendarItem> MotMCalendar;
    [SerializeField]
    private List<MapConfigSO> _obsoleteMapConfigs = null;

    /// <summary>
    /// Not serialized, so it stays null until SetupMapOfTheMoment finds a calendar item.
    /// </summary>
    private MapOfTheMomentConfigSO MapOfTheMoment;

    public CalendarSpecialEventTypeEnum CalendarSpecialEvent
    {
        get
        {
            if (MapOfTheMoment != null)
            {
                return MapOfTheMoment.CalendarEventType;
            }
            else
            {
                return CalendarSpecialEventTypeEnum.Default;
            }
        }
    }

    public string MapOfTheMomentEntryID
    {
        get
        {
            if (MapOfTheMoment != null)
            {
                return MapOfTheMoment.EntryID;
            }
            return null;
        }
    }
    public MapConfigSO MapOfTheMomentMapConfig
    {
        get
        {
            if (MapOfTheMoment != null)
            {
                return MapOfTheMoment.MapConfig;
            }
            return null;
        }
    }
    
    public List<string> GetMapEntryIDs()
    {
        return _mapEntryConfigs.Select(e => e.ID).ToList();
    }

    /// <summary>
    /// Gives an empty list for an unknown entry ID; when the map of the moment belongs to this
    /// entry, its MapID is appended after the milestoned maps.
    /// </summary>
    public List<MapID> GetEntryMapIDs(string entryID, bool includeMapOfTheMomentIfAny = true)
    {
        List<MapID> mapIDs = new List<MapID>();
        MapEntryConfigSO entryConfig = GetMapEntry(entryID);
        if (entryConfig != null)
        {
            mapIDs = entryConfig.MilestonedMaps.Select((MapConfigSO e) => e.MapID).ToList();
            if (includeMapOfTheMomentIfAny && MapOfTheMomentEntryID == entryConfig.ID)
            {
                mapIDs.Add(MapOfTheMoment.MapConfig.MapID);
            }
        }
        return mapIDs;
    }

    public List<MapID> GetObsoleteMapIDs()
    {
        List<MapID> result = new List<MapID>();
        // A null or empty obsolete list gives an empty list rather than null.
        if (_obsoleteMapConfigs != null && _obsoleteMapConfigs.Count > 0)
        {
            result = _obsoleteMapConfigs.Select(e => e.MapID).ToList();
        }
        return result;
    }
    
    public MapEntryConfigSO GetMapEntry(string entryID)
    {
        // Null when no entry has this ID; throws if two entries share it.
        return _mapEntryConfigs.SingleOrDefault(e => e.ID == entryID);
    }

    public int GetMapEntryIndex(string entryID)
    {
        return _mapEntryConfigs.FindIndex(e => e.ID == entryID);
    }

    /// <summary>
    /// Scans entries in list order and returns the first match, including the map of the moment
    /// when it belongs to that entry; foundMapEntry stays null when nothing matches.
    /// </summary>
    public MapConfigSO TryToGetMapConfigFromLastPlayedMapID(MapID mapID, out MapEntryConfigSO foundMapEntry)
    {
        foundMapEntry = null;
        foreach (MapEntryConfigSO entryConfig in _mapEntryConfigs)
        {
            MapConfigSO config = GetMapConfigInMapEntry(entryConfig, mapID);
            if(config != null)
            {
                foundMapEntry = entryConfig;
                return config;
            }
        }
        return null;
    }

    public int TryToGetEntryIndexFromLastPlayedMapID(MapID mapID)
    {
        // Same search as above, returning the entry's index, or -1 when none matches.
        return _mapEntryConfigs.FindIndex(e => GetMapConfigInMapEntry(e, mapID) != null);
    }

    public bool ContainsMapID(MapID mapID, bool searchInMapOfTheMoment = true)
    {
        // Searches the milestoned maps of every entry first, then the map of the moment only if
        // one has been set up.
        return _mapEntryConfigs.Exists(e => e.MilestonedMaps.Exists(f => f.MapID.Equals(mapID))) || (searchInMapOfTheMoment && MapOfTheMomentMapConfig != null && MapOfTheMomentMapConfig.MapID.Equals(mapID));
    }
 
    public MapConfigSO GetMapConfigFromEntryAndMapIDs(string entryID, MapID mapID, bool searchInMapOfTheMoment = true)
    {
        return GetMapConfigInMapEntry(GetMapEntry(entryID), mapID, searchInMapOfTheMoment);
    }

    /// <summary>
    /// A null entry, such as one from an unknown ID, gives null. The map of the moment is tried
    /// only after the entry's own milestoned maps miss.
    /// </summary>
    public MapConfigSO GetMapConfigInMapEntry(MapEntryConfigSO mapEntry, MapID mapID, bool searchInMapOfTheMoment = true)
    {
        if(mapEntry != null)
        {
            MapConfigSO config = mapEntry.GetMilestonedMapConfig(mapID);
            if (config != null)
            {
                return config;
            }
            else if (searchInMapOfTheMoment && MapOfTheMomentEntryID == mapEntry.ID && MapOfTheMomentMapConfig.MapID.Equals(mapID))
            {
                return MapOfTheMoment.MapConfig;
            }
        }
        return null;
    }

    public MapEntryConfigSO GetMapEntryConfigAtIndex(int index)
    {
        // Out-of-range indices, including the -1 from the index lookups, give null instead of
        // throwing.
        if (index > -1 && index < _mapEntryConfigs.Count)
        {
            return _mapEntryConfigs[index];
        }
        return null;
    }

    public void SetupMapOfTheMoment ()
    {
        // Uses local device time; with no calendar item found, MapOfTheMoment keeps its previous
        // value.
        System.DateTime currentDate = System.DateTime.Now;
        MotMCalendarItem motMCalendarItem = GetMapOfTheMomentCalendarItem(currentDate.Day, currentDate.Month);

        if(motMCalendarItem != null)
        {
            MapOfTheMoment = motMCalendarItem.MapOfTheMomentConfig;
        }
    }

    /// <summary>
    /// Walks backwards from the given date to the most recent calendar item on or before it,
    /// wrapping from January to December. For example, with items on 3/10 and 11/20 and a date of
    /// 2/5: February has none, then January, December and finally November are searched with day
    /// 31, and the 11/20 item is returned.
    /// </summary>
    private MotMCalendarItem GetMapOfTheMomentCalendarItem(int day, int month)
    {
        int currentMonth = month;
        int currentDay = day;
        bool searchForCurrentMapOfTheMoment = true;

        // Returns the largest item day in currentMonth that is not after currentDay, or 0 when
        // there is none; an item with Day 0 would therefore count as not found.
        System.Func<int> TryToGetBiggestDayForCurrentMonth = () =>
        {
            List<MotMCalendarItem> results = MotMCalendar.Where(e => e.Month == currentMonth && e.Day <= currentDay).ToList();
            if (results.Count > 0)
            {
                return results.Max(f => f.Day);
            }
            return 0;
        };

        while (searchForCurrentMapOfTheMoment && MotMCalendar.Count > 0)
        {
            int dayIndex = TryToGetBiggestDayForCurrentMonth();
            if (dayIndex > 0)
            {
                searchForCurrentMapOfTheMoment = false;
                currentDay = dayIndex;
            }
            else
            {
                currentMonth--;
                if (currentMonth <= 0)
                {
                    currentMonth = 12;
                }
                // Any day of an earlier month qualifies, so the cap becomes 31.
                currentDay = 31;
            }
        }

        // Throws if two calendar items share the same month and day.
        return MotMCalendar.SingleOrDefault(item => item.Month == currentMonth && item.Day == currentDay);
    }

    /// <summary>
    /// Distinct MapIDs of every calendar map except the current map of the moment; empty when none
    /// is set up.
    /// </summary>
    public List<MapID> GetNonMotMMapIDs()
    {
        List<MapID> result = new List<MapID>();
        if(MapOfTheMomentMapConfig != null)
        {
            result = MotMCalendar.Where(e => !e.MapOfTheMomentConfig.MapConfig.MapID.Equals(MapOfTheMomentMapConfig.MapID)).Select(f => f.MapOfTheMomentConfig.MapConfig.MapID).Distinct().ToList();
        }
        return result;
    }

    /// <summary>
    /// First tries a later day in today's month, then each following month up to twelve ahead.
    /// Within a month it takes the first item in list order, not the earliest day. The twelfth step
    /// revisits today's month, so an earlier day of it can be returned. An empty calendar gives
    /// null.
    /// </summary>
    public MotMCalendarItem GetNextMapOfTheMomentCalendarItem(System.DateTime today)
    {
        MotMCalendarItem calendarItem = MotMCalendar.FirstOrDefault(item => item.Month == today.Month && item.Day > today.Day);
        for(int monthsAhead = 1; calendarItem == null && monthsAhead <= 12; monthsAhead++)
        {
            int nextMonth = today.AddMonths(monthsAhead).Month;
            calendarItem = MotMCalendar.FirstOrDefault(item => item.Month == nextMonth);
        }
        return calendarItem;
    }
}
