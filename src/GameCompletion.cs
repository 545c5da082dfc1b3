/*
 * Keeps the player's best runs per map, grouped by map entry, and merges them with another copy
 * using a reset version counter. GameCompletion finds or creates a MapEntryCompletion by entry ID,
 * which finds or creates the MapCompletion for a MapID. Each MapCompletion stores one best run per
 * run length, where slot i holds the best saved run of i + 1 days. A higher ResetVersion on either
 * side wipes the lower side's bests before merging. Every change raises a local uncommitted flag
 * that stays up until CommitLocalChanges is called.
 */
using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// One map's bests and the MaxTotalMoney derived from them. Bests is a read-only view over _bests,
/// so changes made here show through it.
/// </summary>
public class MapCompletion
{

    /// <summary>
    /// Compared in MergeWith: the copy with the higher value wins and wipes the other's bests.
    /// </summary>
    public int ResetVersion { get; private set; }

    public MapID MapID { get; private set; }

    /// <summary>
    /// Indexed by run length minus one, with gaps left as null slots. For example, a single 3-day
    /// best gives [null, null, best].
    /// </summary>
    private List<BestPerDay> _bests;
    public readonly IReadOnlyCollection<BestPerDay> Bests;

    /// <summary>
    /// Highest CurrentTotalMoney across every day of every non-null best; 0 when there are no
    /// bests.
    /// </summary>
    public long MaxTotalMoney { get; private set; }

    /// <summary>
    /// Raised by any change to the bests or ResetVersion, and cleared only by CommitLocalChanges.
    /// </summary>
    private bool _hasLocallyUncommitedChanges;
    public bool HasLocallyUncommitedChanges { get { return _hasLocallyUncommitedChanges; } }

    public void CommitLocalChanges()
    {
        _hasLocallyUncommitedChanges = false;
    }

    public MapCompletion(MCV0 savedMapCompletion)
    {
        ResetVersion = savedMapCompletion.rzt;

        MapID = new MapID(savedMapCompletion.id, (MilestoneEnum)savedMapCompletion.m);
        _bests = new List<BestPerDay>();
        // A null or empty saved array leaves no bests, and MaxTotalMoney ends at 0.
        if (savedMapCompletion.bsts != null && savedMapCompletion.bsts.Length > 0)
        {
            _bests.AddRange(savedMapCompletion.bsts.ToList().ConvertAll(e => new BestPerDay(e)));
        }
        Bests = _bests.AsReadOnly();

        RecalculateMaxTotalMoney();

        // Loaded state already matches the saved copy, so nothing is pending.
        _hasLocallyUncommitedChanges = false;
    }

    /// <summary>
    /// Builds a fresh completion from one run. A null pastSavedMapDays gives no bests, which
    /// MergeMapCompletionWith uses to start an empty completion.
    /// </summary>
    public MapCompletion(MapID mapID, List<MapDayModel> pastSavedMapDays)
    {
        ResetVersion = 0;
        MapID = mapID;
        _bests = new List<BestPerDay>();
        if (pastSavedMapDays != null && pastSavedMapDays.Count > 0)
        {
            // The run lands at index Count - 1, padded with nulls before it; a 2-day run gives
            // [null, best].
            int lastDayIndex = pastSavedMapDays.Count - 1;
            while (_bests.Count < lastDayIndex)
            {
                _bests.Add(null);
            }
            _bests.Add(new BestPerDay(pastSavedMapDays));
        }
        Bests = _bests.AsReadOnly();

        RecalculateMaxTotalMoney();

        // New data not yet saved anywhere, so it counts as a pending change.
        _hasLocallyUncommitedChanges = true;
    }

    /// <summary>
    /// Drops every best and adopts the given version; passing a higher value makes this reset win
    /// later merges.
    /// </summary>
    public void Reset(int resetVersion)
    {
        ResetVersion = resetVersion;

        _bests.Clear();
        RecalculateMaxTotalMoney();

        _hasLocallyUncommitedChanges = true;
    }

    /// <summary>
    /// Returns true if anything changed here; a null other does nothing.
    /// </summary>
    public bool MergeWith(MapCompletion other)
    {
        bool something_done = false;
        if (other != null)
        {
            // The other side was reset more recently, so local bests are discarded before its
            // bests are taken.
            if (other.ResetVersion > ResetVersion)
            {
                Reset(other.ResetVersion);
                something_done = true;
            }
            // Runs both when the versions were already equal and right after the reset above; when
            // the other side's version is lower, its bests are ignored.
            if (ResetVersion == other.ResetVersion)
            {
                int toupdatebestcount = other.Bests.Count - 1;
                bool toupdatebests = false;
                for (int i = 0; i <= toupdatebestcount; i++)
                {
                    var other_bpd = other.Bests.ElementAt(i);
                    // Only slots whose run length matches their position (i + 1 days) are taken;
                    // null or misplaced slots are skipped.
                    if (other_bpd != null && other_bpd.SavedMapDays.Count == i + 1)
                    {
                        // Recalculation is skipped for each slot and done once after the loop.
                        if (CheckLastAndUpdateAsBestIfNeeded(other_bpd.SavedMapDays.ToList(), true))
                        {
                            toupdatebests = true;
                        }
                    }
                }
                if (toupdatebests)
                {
                    RecalculateMaxTotalMoney();
                    something_done = true;
                }
            }
        }
        return something_done;
    }

    /// <summary>
    /// Scans every day of each non-null, non-empty best, not just the last day of each run.
    /// </summary>
    private void RecalculateMaxTotalMoney()
    {
        long maxtotalmoney = 0;
        if (_bests != null && _bests.Count > 0)
        {
            maxtotalmoney = _bests.Where(n => n != null && n.SavedMapDays.Count() > 0).Max(e => e.SavedMapDays.Max(f => f.CurrentTotalMoney));
        }
        MaxTotalMoney = maxtotalmoney;
    }

    /// <summary>
    /// Offers a run as the best for its length, stored at index Count - 1. Returns true and raises
    /// the uncommitted flag when the run was stored.
    /// </summary>
    public bool CheckLastAndUpdateAsBestIfNeeded(List<MapDayModel> lastSavedMapDays, bool skipRecalculateMaxTotalMoney = false)
    {
        bool bestchanged = false;
        if (lastSavedMapDays != null && lastSavedMapDays.Count > 0)
        {
            int lastsavedmapdayidx = lastSavedMapDays.Count - 1;
            if (lastsavedmapdayidx < _bests.Count)
            {
                // Replaces an empty slot, a stored best too short to hold a day at this index, or
                // one whose day at this index has a strictly lower CurrentTotalMoney; on a tie the
                // existing best is kept.
                if (_bests[lastsavedmapdayidx] == null || _bests[lastsavedmapdayidx].SavedMapDays.Count <= lastsavedmapdayidx || lastSavedMapDays[lastsavedmapdayidx].CurrentTotalMoney > _bests[lastsavedmapdayidx].SavedMapDays.ElementAt(lastsavedmapdayidx).CurrentTotalMoney)
                {
                    bestchanged = true;
                    _bests.RemoveAt(lastsavedmapdayidx);
                    _bests.Insert(lastsavedmapdayidx, new BestPerDay(lastSavedMapDays));
                }
            }
            else
            {
                // A run longer than any seen is padded with nulls up to its index and then
                // appended. For example, with Count 2 a 5-day run adds nulls at 2 and 3 and the
                // run at 4.
                while (_bests.Count < lastsavedmapdayidx)
                {
                    _bests.Add(null);
                }
                _bests.Add(new BestPerDay(lastSavedMapDays));
                bestchanged = true;
            }
            if (bestchanged)
            {
                _hasLocallyUncommitedChanges = true;
                // MergeWith passes true so that it can recompute once after several updates.
                if (!skipRecalculateMaxTotalMoney)
                {
                    RecalculateMaxTotalMoney();
                }
            }
        }
        return bestchanged;
    }

    /// <summary>
    /// Returns null for an out-of-range index or an empty slot.
    /// </summary>
    public BestPerDay GetBestAtIndex(int index)
    {
        if (Bests != null && index >= 0 && index < Bests.Count)
        {
            return Bests.ElementAt(index);
        }
        return null;
    }

    /// <summary>
    /// Reads the day at the same index inside the best at that index, which is that run's final
    /// day. Returns 0 when there is no such best or day.
    /// </summary>
    public long GetBestTotalMoneyAtIndex(int index)
    {
        var bpd = GetBestAtIndex(index);
        if (bpd != null && index >= 0 && index < bpd.SavedMapDays.Count)
        {
            return bpd.SavedMapDays.ElementAt(index).CurrentTotalMoney;
        }
        return 0;
    }

    /// <summary>
    /// Debug text with bold rich-text tags; null slots print as empty lines.
    /// </summary>
    public override string ToString()
    {
        string str = "";
        str += "<b>Map ID =</b>" + MapID.ID;
        str += "<b>M =</b>" + MapID.Milestone.ToString();
        str += "<b> Max =</b>" + MaxTotalMoney;
        str += "\t<b>Bests ={</b>";
        foreach (var bpd in Bests)
        {
            str += bpd + "\n";
        }
        str += "<b>}</b>";
        return str;
    }

}

/// <summary>
/// Holds the MapCompletions for one map entry ID, at most one per MapID (ID and milestone). Each
/// add path checks for an existing match first, so the SingleOrDefault lookups find at most one.
/// </summary>
public class MapEntryCompletion
{

    public string EntryID { get; private set; }

    private List<MapCompletion> _mapCompletions;
    public readonly IReadOnlyCollection<MapCompletion> MapCompletions;

    public MapEntryCompletion(string mapEntryID)
    {
        EntryID = mapEntryID;
        _mapCompletions = new List<MapCompletion>();
        MapCompletions = _mapCompletions.AsReadOnly();
    }

    /// <summary>
    /// A duplicate MapID is logged and dropped, and the first one loaded is kept.
    /// </summary>
    public void LoadSavedMapCompletion(MCV0 savedMapCompletion)
    {
        MapCompletion new_mc = new MapCompletion(savedMapCompletion);
        if (!_mapCompletions.Exists(e => e.MapID.Equals(new_mc.MapID)))
        {
            _mapCompletions.Add(new_mc);
        }
        else
        {
            DebugHelper.Log("INCONSISTENCY : Trying to load Identical Saved MAPID (" + new_mc.MapID.ID + "," + new_mc.MapID.Milestone.ToString() + ") " +
                "INTO ENTRY (" + EntryID + ").", false, null);
        }
    }

    /// <summary>
    /// Raising the version by one makes this reset override older copies in MergeWith.
    /// </summary>
    public void UserForceResetMapCompletion(MapID mapID)
    {
        MapCompletion mc = _mapCompletions.SingleOrDefault(e => e.MapID.Equals(mapID));
        if (mc != null)
        {
            mc.Reset(mc.ResetVersion + 1);
        }
    }

    /// <summary>
    /// When isEndOfGame is set, pastDay is appended to the caller's pastSavedDays before the run is
    /// offered, so that list is changed in place. An unknown MapID gets a new completion and always
    /// reports a change.
    /// </summary>
    public bool UpdateMapCompletion(MapID mapID, MapDayModel pastDay, List<MapDayModel> pastSavedDays, bool isEndOfGame)
    {
        bool gamecompletionchanged = false;
        MapCompletion mc = _mapCompletions.SingleOrDefault(e => e.MapID.Equals(mapID));
        if (mc != null)
        {
            if (isEndOfGame)
            {
                pastSavedDays.Add(pastDay);
                gamecompletionchanged = mc.CheckLastAndUpdateAsBestIfNeeded(pastSavedDays, false);
            }
            else
            {
                gamecompletionchanged = mc.CheckLastAndUpdateAsBestIfNeeded(pastSavedDays, false);
            }
        }
        else
        {
            if (isEndOfGame)
            {
                pastSavedDays.Add(pastDay);
            }
            _mapCompletions.Add(new MapCompletion(mapID, pastSavedDays));
            gamecompletionchanged = true;
        }
        return gamecompletionchanged;
    }

    /// <summary>
    /// An unknown MapID gets an empty completion, which is kept only if MergeWith reports a change.
    /// Returns whether anything changed.
    /// </summary>
    public bool MergeMapCompletionWith(MapID mapID, MapCompletion otherMapCompletion)
    {
        bool mcchanged = false;
        MapCompletion mycurrentmapcompletion = _mapCompletions.SingleOrDefault(e => e.MapID.Equals(mapID));
        if (mycurrentmapcompletion != null)
        {
            mcchanged = mycurrentmapcompletion.MergeWith(otherMapCompletion);
        }
        else
        {
            MapCompletion newmapcompletion = new MapCompletion(mapID, null);
            if (newmapcompletion.MergeWith(otherMapCompletion))
            {
                _mapCompletions.Add(newmapcompletion);
                mcchanged = true;
            }
        }
        return mcchanged;
    }

    public override string ToString()
    {
        string str = "";
        str += "\t<b>MapCompletions ={</b>";
        foreach (var mapCompletion in MapCompletions)
        {
            str += mapCompletion + "\n";
        }
        str += "<b>}</b>";
        return str;
    }

}

/// <summary>
/// Top-level store of all entries. Update and Merge create a missing entry on demand, while
/// GetMapCompletion returns null for a missing entry or map.
/// </summary>
public class GameCompletion
{

    private List<MapEntryCompletion> _mapEntryCompletions;
    public readonly IReadOnlyCollection<MapEntryCompletion> MapEntryCompletions;

    public GameCompletion()
    {
        _mapEntryCompletions = new List<MapEntryCompletion>();
        MapEntryCompletions = _mapEntryCompletions.AsReadOnly();
    }

    /// <summary>
    /// Adds one empty entry per configured map entry ID.
    /// </summary>
    public void AddMapEntriesFromConfigLibrary()
    {
        foreach (var mapentryID in ScriptableObjectsManager.MapEntryConfigLibrary.GetMapEntryIDs())
        {
            _mapEntryCompletions.Add(new MapEntryCompletion(mapentryID));
        }
    }

    public MapCompletion GetMapCompletion(string entryID, MapID mapID)
    {
        MapEntryCompletion me = _mapEntryCompletions.SingleOrDefault(e => e.EntryID == entryID);
        if (me != null)
        {
            return me.MapCompletions.SingleOrDefault(e => e.MapID.Equals(mapID));
        }
        return null;
    }

    public bool UpdateMapCompletion(string entryID, MapID mapID, MapDayModel pastDay, List<MapDayModel> pastSavedDays, bool isEndOfGame)
    {
        MapEntryCompletion mec = _mapEntryCompletions.SingleOrDefault(e => e.EntryID == entryID);
        if (mec == null)
        {
            mec = new MapEntryCompletion(entryID);
            _mapEntryCompletions.Add(mec);
        }
        return mec.UpdateMapCompletion(mapID, pastDay, pastSavedDays, isEndOfGame);
    }

    public bool MergeMapCompletionWith(string entryID, MapID mapID, MapCompletion otherMapCompletion)
    {
        MapEntryCompletion mec = _mapEntryCompletions.SingleOrDefault(e => e.EntryID == entryID);
        if (mec == null)
        {
            mec = new MapEntryCompletion(entryID);
            _mapEntryCompletions.Add(mec);
        }
        return mec.MergeMapCompletionWith(mapID, otherMapCompletion);
    }

    /// <summary>
    /// False when the entry or the map has no completion.
    /// </summary>
    public bool HasMapCompletionLocallyUncommitedChanges(string entryID, MapID mapID)
    {
        var mc = GetMapCompletion(entryID, mapID);
        return (mc != null && mc.HasLocallyUncommitedChanges);
    }

    public override string ToString()
    {
        string str = "";
        str += "\t<b>MapEntryCompletions ={</b>";
        foreach (var mapEntryCompletion in MapEntryCompletions)
        {
            str += mapEntryCompletion + "\n";
        }
        str += "<b>}</b>";
        return str;
    }

}
