/*
 * Tracks the days played on one map milestone. A model can be built from a save, from an empty
 * list, or seeded with a previous milestone's days. Days is a read-only view over the same list
 * that AddPastDay and ResetToDayIndex change, so readers see those changes.
 */
using System.Collections.Generic;
using System.Linq;

public class MapModel
{
    public readonly MapID MapID;
    private List<MapDayModel> _days;
    public readonly IReadOnlyCollection<MapDayModel> Days;

    public MapModel(SavedGameSessionV0.SavedMap savedMap)
    {
        MapID = new MapID(savedMap.id, (MilestoneEnum)savedMap.m);
        _days = new List<MapDayModel>();
        // The saved fields id and m become the map ID and milestone, and each saved day becomes a
        // MapDayModel.
        _days.AddRange(savedMap.days.ToList().ConvertAll(e => new MapDayModel(e)));
        Days = _days.AsReadOnly();
    }

    public MapModel(MapID mapID)
    {
        MapID = mapID;
        _days = new List<MapDayModel>();
        Days = _days.AsReadOnly();
    }
    
    public MapModel(MapID nextMilestoneMapID, MapModel previousMilestone)
    {
        MapID = nextMilestoneMapID;
        _days = new List<MapDayModel>();
        // Starts from the previous milestone's days so that progress carries over.
        _days.AddRange(previousMilestone.Days.ToList());
        Days = _days.AsReadOnly();
    }

    public void AddPastDay(MapDayModel pastDay)
    {
        // Drops every stored day at or after the new day's index before appending; adding day 3 to
        // days 1–5 leaves 1, 2 and the new 3.
        ResetToDayIndex(pastDay.DayIndex-1);        
        _days.Add(pastDay);
    }

    public void ResetToDayIndex(int dayIndex)
    {
        _days.RemoveAll(e => e.DayIndex > dayIndex);
    }

    public override string ToString()
    {
        string msg = "";
        msg += "<b>MapID =</b>" + MapID.ID;
        msg += "<b>M =</b>" + MapID.Milestone.ToString();
        msg += "\t<b>Days ={</b>";
        foreach (MapDayModel model in Days)
        {
            msg += model + "\n";
        }
        msg += "<b>}</b>";
        return msg;
    }
}
