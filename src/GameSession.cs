/// <summary>
/// Holds per-run session state: whether play was left mid-map, the map model being played, and the
/// current menu selections. Starting a map, moving to the next milestone or ending a day sets
/// HasQuitWhilePlaying to true; UpdateHasQuitWhilePlaying is the only method that can set it back
/// to false. Selections are never restored from saved data.
/// </summary>
public class GameSession
{

    public bool HasQuitWhilePlaying { get; private set; }

    public MapModel LastPlayedMap { get; private set; }
    public string SelectedMapEntryID { get; private set; }

    public MapID SelectedMapID { get; private set; }

    public bool IsTransitioningToMapEntrySceneFromMotMMenu { get; private set; }


    public GameSession(SavedGameSessionV0 savedGameSession)
    {
        DebugHelper.Log("GameSession(savedGameSession)", true);
        HasQuitWhilePlaying = savedGameSession.p;
        // With no saved map, LastPlayedMap stays null until a map is started.
        if (savedGameSession.lastMap != null)
        {
            LastPlayedMap = new MapModel(savedGameSession.lastMap);
        }
        else
        {
            LastPlayedMap = null;
        }
        SelectedMapEntryID = null;
        SelectedMapID = null;
        IsTransitioningToMapEntrySceneFromMotMMenu = false;
    }

    public GameSession()
    {
        DebugHelper.Log("GameSession()", true);
        HasQuitWhilePlaying = false;
        LastPlayedMap = null;
        SelectedMapEntryID = null;
        SelectedMapID = null;
        IsTransitioningToMapEntrySceneFromMotMMenu = false;
    }

    /// <summary>
    /// LastPlayedMap must already exist, set by StartPlayingANewMap, StartPlayingNextMilestone or a
    /// saved session.
    /// </summary>
    public void UpdateOnEndOfDay(MapID mapID, MapDayModel pastDay)
    {
        HasQuitWhilePlaying = true;
        LastPlayedMap.AddPastDay(pastDay);
    }

    public void UpdateHasQuitWhilePlaying(bool value)
    {
        HasQuitWhilePlaying = value;
    }

    public void StartPlayingANewMap(MapID mapID)
    {
        HasQuitWhilePlaying = true;
        LastPlayedMap = new MapModel(mapID);
    }

    public void StartPlayingNextMilestone(MapID nextMapID)
    {
        SelectedMapID = nextMapID;
        HasQuitWhilePlaying = true;
        // The new model is given the previous one before it replaces it.
        LastPlayedMap = new MapModel(nextMapID, LastPlayedMap);
    }

    public void ResetLastSavedMapDaysToDayIndex(int dayIndex)
    {
        if (LastPlayedMap == null)
        {
            DebugHelper.LogError("ResetMapSavedDaysToDayIndex ERROR : LastSavedMap is NULL!");
            return;
        }
        LastPlayedMap.ResetToDayIndex(dayIndex);
    }

    public void UpdateSelectedMapEntryID(string mapEntryID)
    {
        DebugHelper.Log("UpdateSelectedMapEntryID " + mapEntryID, true);
        SelectedMapEntryID = mapEntryID;
        // Changing the entry clears the map selection made under the old entry.
        UpdateSelectedMapID(null);
    }

    public void UpdateSelectedMapID(MapID mapID)
    {
        SelectedMapID = mapID;
    }

    public void UpdateIsTransitioningToMapEntrySceneFromMotMMenu(bool fromMapOfTheMoment)
    {
        IsTransitioningToMapEntrySceneFromMotMMenu = fromMapOfTheMoment;
    }

    public override string ToString()
    {
        string str = "";
        str += "\t<b>HasQuitWhilePlaying =</b>" + HasQuitWhilePlaying;
        str += "\t<b>LastSavedMap ={</b>" + LastPlayedMap + "<b>}</b>";
        return str;
    }

}
