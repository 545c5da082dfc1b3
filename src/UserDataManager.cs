/*
 * Static store for three pieces of user state: the current game session, per-map completion
 * records grouped by entry, and general game data. Init reads each from a versioned binary file in
 * a fixed order: map-of-the-moment setup, session, completions for every map of every configured
 * entry, then game data. IsInitialized turns true only after all of these succeed. Public
 * accessors read through to these objects, and update methods change them and then call a
 * Handle…HasChanged method. For the session that method saves to the cloud when possible and
 * always saves locally; for game data and completions it hands off to a cloud load when possible
 * and otherwise saves locally. Exit swaps all three for fresh, empty objects.
 */
using System;
using System.IO;
using System.Linq;

using UnityEngine;




public static class UserDataManager
{
    //--------------------------------- Properties ---------------------------------//

    private static GameSession GameSession;
    /// <summary>
    /// Filled in Init with one MapEntryCompletion per entry from the config library.
    /// </summary>
    private static GameCompletion GameCompletion;
    private static GameData GameData;

    /// <summary>
    /// False during Init and after Exit; it becomes true only when every load in Init has finished
    /// without throwing.
    /// </summary>
    private static bool _isInitialized = false;
    public static bool IsInitialized { get { return _isInitialized; } }


    //--------------------------------- Init ---------------------------------//

    public static void Init()
    {
        // Cleared first, so a repeated Init reports not-ready until it finishes.
        _isInitialized = false;

        // This runs before any saved file is read.
        SetMapOfTheMomentFromCalendar();

        // Load returns the shared versioned base type, and its v field picks the concrete saved
        // class.
        Vrs _savedGameSession = SaveGameHelper.Load<Vrs>(SaveGameFormat.Binary, SaveGameContainer.File, $"{ScriptableObjectsManager.Settings.SavedGameSessionFileName}.bin");
        if (_savedGameSession != null)
        {
            int _version = _savedGameSession.v;
            // Only version 0 is understood. Any other version throws, which stops Init and leaves
            // IsInitialized false.
            switch (_version)
            {
                case 0:
                    // If the object is not a SavedGameSessionV0, the cast gives null and no
                    // session is built here.
                    var _savedGameSessionV0 = _savedGameSession as SavedGameSessionV0;
                    if (_savedGameSessionV0 != null)
                    {
                        GameSession = new GameSession(_savedGameSessionV0);
                    }
                    break;
                default:
                    throw new Exception("FATAL ERROR : GameSession Versionning NOT implemented for version N°" + _savedGameSession.v);
            }
        }

        // This also covers a missing file, in which case Load returned null.
        if (GameSession == null)
        {
            GameSession = new GameSession();
        }

        if (ScriptableObjectsManager.Settings.GameSessionSaveToCloudIfPossible)
        {
            //Init cloud if possible to execute pending tasks (like after a removal)
            bool _isCloudAvailable = SaveGameHelper.IsCloudAvailable();
        }
        DebugHelper.Log("GameSession Loaded");

        // Obsolete cloud maps are removed before any completion is loaded.
        SaveGameHelper.RemoveObsoleteMapsFromCloud();

        GameCompletion = new GameCompletion();
        // Entries are added from the config library first, so the loop visits one completion per
        // configured entry.
        GameCompletion.AddMapEntriesFromConfigLibrary();
        foreach (MapEntryCompletion _entry in GameCompletion.MapEntryCompletions)
        {
            var mapIdsInEntry = ScriptableObjectsManager.MapEntryConfigLibrary.GetEntryMapIDs(_entry.EntryID, true);

            foreach(var _mapID in mapIdsInEntry)
            {
                // For example, a base name X with map ID 3 and milestone 1 gives X_3_1 (plus .bin
                // below); the same pattern is rebuilt in HandleMapCompletionHasChanged and
                // SaveMapCompletionLocally.
                string _fileName = $"{ScriptableObjectsManager.Settings.SavedMapCompletionFileName}_{_mapID.ID}_{_mapID.Milestone}";
                Vrs _savedMapCompletion = SaveGameHelper.Load<Vrs>(SaveGameFormat.Binary, SaveGameContainer.File, $"{_fileName}.bin");
                if (_savedMapCompletion != null)
                {
                    int _version = _savedMapCompletion.v;
                    // Same version rule as the session: version 0 or a throw.
                    switch (_version)
                    {
                        case 0:
                            var _savedMapCompletionV0 = _savedMapCompletion as MCV0;
                            if (_savedMapCompletionV0 != null)
                            {
                                _entry.LoadSavedMapCompletion(_savedMapCompletionV0);
                            }
                            break;
                        default:
                            throw new Exception("FATAL ERROR : MapCompletion Versionning NOT implemented for version N°" + _savedMapCompletion.v);
                    }
                }

                // The cloud load runs after the local load for each map, but only when the setting
                // allows it and the cloud is available.
                if (ScriptableObjectsManager.Settings.MapCompletionSaveToCloudIfPossible)
                {
                    if (SaveGameHelper.IsCloudAvailable())
                    {
                        SaveGameHelper.LoadMapFromCloud(SaveGameFormat.Binary, _entry.EntryID, _mapID, $"{_fileName}.bin");
                    }
                }
            }
        }
        DebugHelper.Log("MapCompletions Loaded");

        Vrs _savedGameData = SaveGameHelper.Load<Vrs>(SaveGameFormat.Binary, SaveGameContainer.File, $"{ScriptableObjectsManager.Settings.SavedGameDataFileName}.bin");
        if (_savedGameData != null)
        {
            int _version = _savedGameData.v;
            switch (_version)
            {
                case 0:
                    var _savedGameDataV0 = _savedGameData as SavedGameDataV0;
                    if (_savedGameDataV0 != null)
                    {
                        GameData = new GameData(_savedGameDataV0);
                    }
                    break;
                default:
                    throw new Exception("FATAL ERROR : GameData Versionning NOT implemented for version N°" + _savedGameData.v);
            }
        }

        // Falls back to empty game data when no usable file was loaded and none exists yet.
        if (GameData == null)
        {
            GameData = new GameData();
        }
        // This needs GameData to exist. When it reports a change, the data is saved locally only.
        UpdateGameData_ShouldNotifyNewMapOfTheMoment();

        if (ScriptableObjectsManager.Settings.GameDataSaveToCloudIfPossible)
        {
            if (SaveGameHelper.IsCloudAvailable())
            {
                SaveGameHelper.LoadFromCloud(SaveGameFormat.Binary, $"{ScriptableObjectsManager.Settings.SavedGameDataFileName}.bin");
            }
        }

        // Reached only if no versioned load above threw.
        _isInitialized = true;

        DebugHelper.Log("User Data Initialized");
    }

    private static void SetMapOfTheMomentFromCalendar()
    {
        ScriptableObjectsManager.MapEntryConfigLibrary.SetupMapOfTheMoment();
    }

    /// <summary>
    /// At end of game, this only clears the quit-while-playing flag. Otherwise the map must match
    /// the session's last played map; if it does not, the session is reset and saved, and nothing
    /// else is updated. Next the session is saved, then completion is updated with the finished day
    /// and a copy of the session's day list. Completion is persisted only when UpdateMapCompletion
    /// returns true.
    /// </summary>
    public static void UpdateSavedGame(string entryID, MapID mapID, MapDayModel pastDay, bool isEndOfGame = false)
    {
        if (isEndOfGame)
        {
            GameSession.UpdateHasQuitWhilePlaying(false);
        }
        else
        {
            if (GameSession.LastPlayedMap == null || !GameSession.LastPlayedMap.MapID.Equals(mapID))
            {
                ResetGameSession();
                DebugHelper.LogError("UpdateSavedGame ERROR : LastPlayedMap is null || mapID does not match LastPLayedMapID!");
                return;
            }

            GameSession.UpdateOnEndOfDay(mapID, pastDay);
        }

        HandleGameSessionHasChanged();

        if (GameCompletion.UpdateMapCompletion(entryID, mapID, pastDay, GameSession.LastPlayedMap.Days.ToList(), isEndOfGame))
        {
            HandleMapCompletionHasChanged(entryID, mapID);
        }
    }


    //--------------------------------- GameSession ---------------------------------//

    public static string GameSession_SelectedMapEntryID { get { return GameSession.SelectedMapEntryID; } }
    public static MapID GameSession_SelectedMapID { get { return GameSession.SelectedMapID; } }

    public static bool GameSession_HasQuitWhilePlaying { get { return GameSession.HasQuitWhilePlaying; } }
    public static MapModel GameSession_LastPlayedMap { get { return GameSession.LastPlayedMap; } }

    /// <summary>
    /// Returns −1 when no map has been played; for example, 5 recorded days give 4.
    /// </summary>
    public static int GameSession_LastPlayedMapLastDayIndex
    {
        get
        {
            int _value = -1;
            if (GameSession.LastPlayedMap != null)
            {
                _value = (GameSession.LastPlayedMap.Days.Count - 1);
            }
            return _value;
        }
    }
    public static MapDayModel GetLastPlayedMapDayAtIndex(int index)
    {
        // An index outside 0…Count−1, or a missing map, gives null.
        if (GameSession.LastPlayedMap != null && index >= 0 && index < GameSession.LastPlayedMap.Days.Count)
        {
            return GameSession.LastPlayedMap.Days.ElementAt(index);
        }
        return null;
    }
    public static bool GameSession_IsTransitioningToMapEntrySceneFromMotMMenu { get { return GameSession.IsTransitioningToMapEntrySceneFromMotMMenu; } }


    public static void UpdateSelectedMapEntryID(string mapEntryID)
    {
        GameSession.UpdateSelectedMapEntryID(mapEntryID);
    }
    public static void UpdateSelectedMapID(MapID mapID)
    {
        GameSession.UpdateSelectedMapID(mapID);
    }

    public static void UpdateIsTransitioningToMapEntrySceneFromMotMMenu(bool fromMapOfTheMoment)
    {
        GameSession.UpdateIsTransitioningToMapEntrySceneFromMotMMenu(fromMapOfTheMoment);
    }

    public static void QuitPlayingAMap()
    {
        GameSession.UpdateHasQuitWhilePlaying(false);

        HandleGameSessionHasChanged();
    }
    public static void StartPlayingANewMap(MapID mapID)
    {
        GameSession.StartPlayingANewMap(mapID);

        HandleGameSessionHasChanged();
    }
    public static void StartPlayingNextMilestone(MapID nextMapID)
    {
        GameSession.StartPlayingNextMilestone(nextMapID);

        HandleGameSessionHasChanged();
    }
    public static void UpdateLastReloadedDayIndex(int dayIndex)
    {
        GameSession.UpdateHasQuitWhilePlaying(true);
        GameSession.ResetLastSavedMapDaysToDayIndex(dayIndex);

        HandleGameSessionHasChanged();
    }
    public static void ResetGameSession()
    {
        UnityEngine.Debug.LogFormat("Reset Game Session");
        GameSession = new GameSession();

        HandleGameSessionHasChanged();
    }

    private static void HandleGameSessionHasChanged()
    {
        if (ScriptableObjectsManager.Settings.GameSessionSaveToCloudIfPossible)
        {
            if (SaveGameHelper.IsCloudAvailable())
            {
                SaveGameHelper.SaveToCloud(new SavedGameSessionV0(GameSession), SaveGameFormat.Binary, $"{ScriptableObjectsManager.Settings.SavedGameSessionFileName}.bin");
            }
        }

        SaveGameSessionLocally();
    }
    private static void SaveGameSessionLocally()
    {
        SaveGameHelper.Save(new SavedGameSessionV0(GameSession), SaveGameFormat.Binary, SaveGameContainer.File, $"{ScriptableObjectsManager.Settings.SavedGameSessionFileName}.bin");
        DebugHelper.Log("Game Session Saved Locally", false);
    }

    //--------------------------------- GameData ---------------------------------//
    public static bool GameData_HasAskedForRatingMoreThanEnough { get { return GameData.NbTimeHasAskedForReview > 5; } }

    public static bool GameData_ShouldAskForReview { get { return GameData.ShouldAskForReview; } }
    /// <summary>
    /// Passes true, and persists only when GameData reports a change.
    /// </summary>
    public static void UpdateGameData_ShouldAskForReview()
    {
        if (GameData.UpdateShouldAskForReview(true))
        {
            HandleGameDataHasChanged();
        }
    }
    public static void UpdateGameData_HasJustAskedForReview()
    {
        if (GameData.HasJustAskedForReview())
        {
            HandleGameDataHasChanged();
        }
    }


    public static bool GameData_HasSeenIntro { get { return GameData.HasSeenIntro; } }
    public static void UpdateGameData_HasSeenIntro()
    {
        if (GameData.UpdateHasSeenIntro())
        {
            HandleGameDataHasChanged();
        }
    }

    public static int GameData_ManualDiscoveredIndex { get { return GameData.ManualDiscoveredIndex; } }
    public static void UpdateGameData_ManualDiscoveredIndex(int newMax)
    {
        if (GameData.UpdateManualDiscoveredIndex(newMax))
        {
            HandleGameDataHasChanged();
        }
    }

    public static bool GameData_ShouldNotifyNewMapOfTheMoment { get { return GameData.ShouldNotifyNewMapOfTheMoment; } }
    /// <summary>
    /// Called only from Init. On a change it saves locally and skips the cloud path.
    /// </summary>
    private static void UpdateGameData_ShouldNotifyNewMapOfTheMoment()
    {
        if (GameData.UpdateShouldNotifyNewMapOfTheMoment())
        {
            //doesn't notify cloud changes
            SaveGameDataLocally();
        }
    }
    /// <summary>
    /// Like the flag update above, this saves locally only.
    /// </summary>
    public static void UpdateGameData_HasLaunchedMapOfTheMoment()
    {
        if (GameData.HasJustSeenNewMapOfTheMoment())
        {
            SaveGameDataLocally();
        }
    }


    /// <summary>
    /// The reset version goes up by one (for example, 2 becomes 3) before the change is persisted.
    /// </summary>
    public static void UserForceResetGameData()
    {
        GameData.Reset(GameData.ResetVersion + 1);
        HandleGameDataHasChanged();
    }

    /// <summary>
    /// When the cloud is enabled and available, this calls LoadFromCloud and returns, skipping the
    /// local save and CommitLocalChanges. Otherwise it saves locally.
    /// </summary>
    private static void HandleGameDataHasChanged()
    {
        if (ScriptableObjectsManager.Settings.GameDataSaveToCloudIfPossible)
        {
            if (SaveGameHelper.IsCloudAvailable())
            {
                SaveGameHelper.LoadFromCloud(SaveGameFormat.Binary, $"{ScriptableObjectsManager.Settings.SavedGameDataFileName}.bin");

                return;
            }
        }

        SaveGameDataLocally();
    }
    private static void SaveGameDataLocally()
    {
        SaveGameHelper.Save(new SavedGameDataV0(GameData), SaveGameFormat.Binary, SaveGameContainer.File, $"{ScriptableObjectsManager.Settings.SavedGameDataFileName}.bin");
        DebugHelper.Log("Game Data Saved Locally");

        // Local changes are committed only after the Save call returns.
        GameData.CommitLocalChanges();
    }

    //--------------------------------- MapCompletion ---------------------------------//

    public static void UserForceResetMapCompletion(string entryID, MapID mapID)
    {
        // SingleOrDefault throws if two completions share an EntryID; an unknown entry does
        // nothing.
        MapEntryCompletion _mapEntry = GameCompletion.MapEntryCompletions.SingleOrDefault(e => e.EntryID == entryID);

        if (_mapEntry != null)
        {
            _mapEntry.UserForceResetMapCompletion(mapID);
            HandleMapCompletionHasChanged(entryID, mapID);
        }
    }
    /// <summary>
    /// Mirrors the game data handler: a cloud load when possible, otherwise a local save of that
    /// single map.
    /// </summary>
    private static void HandleMapCompletionHasChanged(string entryID, MapID mapID)
    {
        if (ScriptableObjectsManager.Settings.MapCompletionSaveToCloudIfPossible)
        {
            if (SaveGameHelper.IsCloudAvailable())
            {
                string _fileName = $"{ScriptableObjectsManager.Settings.SavedMapCompletionFileName}_{mapID.ID}_{mapID.Milestone}";

                SaveGameHelper.LoadMapFromCloud(SaveGameFormat.Binary, entryID, mapID, $"{_fileName}.bin");
                return;
            }
        }

        SaveMapCompletionLocally(entryID, mapID);
    }
    private static void SaveMapCompletionLocally(string entryID, MapID mapID)
    {
        string _fileName = $"{ScriptableObjectsManager.Settings.SavedMapCompletionFileName}_{mapID.ID}_{mapID.Milestone}.bin";

        MapCompletion _mapCompletion = GameCompletion.GetMapCompletion(entryID, mapID);
        // If no completion exists for the map, nothing is written and nothing is committed.
        if (_mapCompletion != null)
        {
            SaveGameHelper.Save(new MCV0(_mapCompletion), SaveGameFormat.Binary, SaveGameContainer.File, _fileName);
            DebugHelper.Log("Map Completion Saved Locally " + _fileName, false);

            _mapCompletion.CommitLocalChanges();
        }
    }
    public static long GetMapBestTotalMoneyAtIndex(string entryID, MapID mapID, int index)
    {
        // A missing completion counts as 0.
        return GameCompletion.GetMapCompletion(entryID, mapID)?.GetBestTotalMoneyAtIndex(index) ?? 0;
    }
    public static long GetMapMaxTotalMoney(string entryID, MapID mapID)
    {
        return GameCompletion.GetMapCompletion(entryID, mapID)?.MaxTotalMoney ?? 0;
    }

    public static int GetLastBestDayIndex(string entryID, MapID mapID)
    {
        MapCompletion _mapCompletion = GameCompletion.GetMapCompletion(entryID, mapID);
        // Returns the day index of the last day in the last best run, or 0 when there is no
        // completion or no bests.
        return _mapCompletion?.Bests.LastOrDefault()?.SavedMapDays.LastOrDefault().DayIndex ?? 0;
    }

    /// <summary>
    /// True when the best total recorded for the entry's first milestoned map reaches its
    /// TotalMoneyGoal; for example, a best of 1200 against a goal of 1000 gives true. A missing
    /// entry or map gives false.
    /// </summary>
    public static bool IsEntryFirstMilestonedMapCompleted(int entryIndex)
    {
        var _entry = ScriptableObjectsManager.MapEntryConfigLibrary.GetMapEntryConfigAtIndex(entryIndex);
        if (_entry != null)
        {
            var _firstMilestoned = _entry.GetFirstMilestonedMap();

            if (_firstMilestoned != null)
            {
                if (UserDataManager.GetMapMaxTotalMoney(_entry.ID, _firstMilestoned.MapID) >= _firstMilestoned.TotalMoneyGoal)
                {
                    return true;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// An entry counts as played once its completion holds at least one map record.
    /// </summary>
    public static bool HasEntryEverBeenPlayed(int entryIndex)
    {
        var mapEntry = ScriptableObjectsManager.MapEntryConfigLibrary.GetMapEntryConfigAtIndex(entryIndex);
        if (mapEntry != null)
        {
            MapEntryCompletion _mapEntryCompletion = GameCompletion.MapEntryCompletions.SingleOrDefault(e => e.EntryID == mapEntry.ID);
            if (_mapEntryCompletion != null && _mapEntryCompletion.MapCompletions.Count > 0)
            {
                return true;
            }
        }

        return false;
    }

    //--------------------------------- Shortcuts : Map Of the moment ---------------------------------//
    public static bool HasCompletedFirstMilestoneOfTheUnlockingMapEntry()
    {
        bool _isCompleted = false;
        int _entryIndex = ScriptableObjectsManager.Settings.UnLockMapEntryIndex;

        // A setting of −1 turns the check off and returns false.
        if (_entryIndex != -1)
        {
            _isCompleted = IsEntryFirstMilestonedMapCompleted(_entryIndex);
        }

        return _isCompleted;
    }

    public static bool HasUnlockedMapOfTheMoment()
    {
        bool _isUnlocked = false;
        int _entryIndex = ScriptableObjectsManager.Settings.UnLockMapEntryIndex;

        // Unlocked when the first milestoned map of either the configured entry or the entry at
        // the next index is completed; for example, index 2 checks entries 2 and 3.
        if (_entryIndex != -1)
        {
            _isUnlocked = IsEntryFirstMilestonedMapCompleted(_entryIndex)
                       || IsEntryFirstMilestonedMapCompleted(_entryIndex + 1);
        }

        return _isUnlocked;
    }

    //--------------------------------- Main buttons and profile content ---------------------------------//


    public static void ForceUpdateStats()
    {

    }

    /// <summary>
    /// Nothing is saved here. The fresh objects replace the loaded ones until Init runs again.
    /// </summary>
    public static void Exit()
    {
        _isInitialized = false;

        GameSession = new GameSession();
        GameCompletion = new GameCompletion();
        GameData = new GameData();
    }

}
