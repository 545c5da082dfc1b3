/*
 * Holds account-wide progress flags (intro seen, manual progress, review prompt state and the
 * map-of-the-moment notice) and merges them with another copy. Each update method changes state
 * only when the new value differs, then returns true and raises the uncommitted flag;
 * CommitLocalChanges clears that flag. MergeWith follows the reset version first, then combines
 * fields so that the intro flag and manual progress never go backward.
 */
using System;
using UnityEngine;

public class GameData
{

    /// <summary>
    /// A higher value on the other copy in MergeWith wipes local state through Reset.
    /// </summary>
    public int ResetVersion { get; private set; }
    public bool HasSeenIntro { get; private set; }
    public int ManualDiscoveredIndex { get; private set; }

    public bool ShouldAskForReview { get; private set; }
    public int NbTimeHasAskedForReview { get; private set; }

    public MapID PreviousMapOfTheMomentID { get; private set; }
    public bool ShouldNotifyNewMapOfTheMoment { get; private set; }

    private bool _hasLocallyUncommitedChanges;
    public bool HasLocallyUncommitedChanges { get { return _hasLocallyUncommitedChanges; } }

    public void CommitLocalChanges()
    {
        _hasLocallyUncommitedChanges = false;
    }

    public GameData(SavedGameDataV0 savedGameData)
    {
        ResetVersion = savedGameData.rzt;
        HasSeenIntro = savedGameData.intro;
        ManualDiscoveredIndex = savedGameData.manualIndex;
        ShouldAskForReview = savedGameData.askR;
        NbTimeHasAskedForReview = savedGameData.nbAskR;
        // An empty or missing saved map ID means there is no previous map of the moment.
        if (!string.IsNullOrEmpty(savedGameData.idMotM))
        {
            PreviousMapOfTheMomentID = new MapID(savedGameData.idMotM, (MilestoneEnum)savedGameData.mMotM);
        }
        else
        {
            PreviousMapOfTheMomentID = null;
        }
        ShouldNotifyNewMapOfTheMoment = savedGameData.notifMotM;

        // Loaded state matches storage, so nothing is pending.
        _hasLocallyUncommitedChanges = false;
    }

    public GameData()
    {
        // A fresh profile counts as a pending change, because Reset raises the flag.
        Reset(0);
    }

    public void Reset(int resetVersion)
    {
        ResetVersion = resetVersion;

        HasSeenIntro = false;
        ManualDiscoveredIndex = 0;

        ShouldAskForReview = false;
        NbTimeHasAskedForReview = 0;

        // Without a loaded config library the previous value is kept, which is null for a fresh
        // object. Recording the current map of the moment stops
        // UpdateShouldNotifyNewMapOfTheMoment from flagging it again; the notice is still raised
        // below.
        if (ScriptableObjectsManager.MapEntryConfigLibrary != null)
        {
            PreviousMapOfTheMomentID = ScriptableObjectsManager.MapEntryConfigLibrary.MapOfTheMomentMapConfig?.MapID;
        }
        ShouldNotifyNewMapOfTheMoment = true;

        _hasLocallyUncommitedChanges = true;
    }

    public bool UpdateShouldAskForReview(bool shouldAsk)
    {
        bool somethingdone = false;
        if (ShouldAskForReview != shouldAsk)
        {
            ShouldAskForReview = shouldAsk;

            somethingdone = true;

            _hasLocallyUncommitedChanges = true;
        }
        return somethingdone;
    }

    /// <summary>
    /// Clears a pending review request and counts it. Does nothing if no request was pending.
    /// </summary>
    public bool HasJustAskedForReview()
    {
        bool somethingdone = false;
        if (ShouldAskForReview)
        {
            ShouldAskForReview = false;
            NbTimeHasAskedForReview++;

            somethingdone = true;

            _hasLocallyUncommitedChanges = true;
        }
        return somethingdone;
    }

    public bool UpdateHasSeenIntro()
    {
        bool something_done = false;
        if (HasSeenIntro == false)
        {
            HasSeenIntro = true;
            something_done = true;
            _hasLocallyUncommitedChanges = true;
        }
        return something_done;
    }

    /// <summary>
    /// Only raises the index: a current 5 offered 3 stays 5.
    /// </summary>
    public bool UpdateManualDiscoveredIndex(int newMax)
    {
        bool something_done = false;
        if (ManualDiscoveredIndex < newMax)
        {
            ManualDiscoveredIndex = newMax;
            something_done = true;
            _hasLocallyUncommitedChanges = true;
        }
        return something_done;

    }

    /// <summary>
    /// other must be non-null.
    /// </summary>
    public bool MergeWith(GameData other)
    {
        bool something_done = false;

        if (other.ResetVersion > ResetVersion)
        {
            Reset(other.ResetVersion);
            something_done = true;
        }
        if (ResetVersion == other.ResetVersion)
        {
            // HasSeenIntro
            if (other.HasSeenIntro)
            {
                if (UpdateHasSeenIntro())
                {
                    something_done = true; ;
                }
            }
            // ManualDiscoveredIndex
            if (UpdateManualDiscoveredIndex(other.ManualDiscoveredIndex))
            {
                something_done = true;
            }
            // ShouldAskForReview Notification Counter
            if (other.NbTimeHasAskedForReview > NbTimeHasAskedForReview)
            {
                NbTimeHasAskedForReview = other.NbTimeHasAskedForReview;
                ShouldAskForReview = other.ShouldAskForReview;
                something_done = true;
                _hasLocallyUncommitedChanges = true;
            }
            else if (other.NbTimeHasAskedForReview == NbTimeHasAskedForReview)
            {
                if (other.ShouldAskForReview == true)
                {
                    if (UpdateShouldAskForReview(true))
                    {
                        something_done = true;
                    }
                }
            }
        }

        return something_done;
    }

    /// <summary>
    /// Compares the configured map of the moment with the stored one. A stored null never equals
    /// it, so the first map seen raises the notice. The config library must be loaded.
    /// </summary>
    public bool UpdateShouldNotifyNewMapOfTheMoment()
    {
        bool somethingdone = false;
        if (ScriptableObjectsManager.MapEntryConfigLibrary.MapOfTheMomentMapConfig != null && !ScriptableObjectsManager.MapEntryConfigLibrary.MapOfTheMomentMapConfig.MapID.Equals(PreviousMapOfTheMomentID))
        {
            PreviousMapOfTheMomentID = ScriptableObjectsManager.MapEntryConfigLibrary.MapOfTheMomentMapConfig.MapID;
            ShouldNotifyNewMapOfTheMoment = true;
            somethingdone = true;
            _hasLocallyUncommitedChanges = true;
        }
        return somethingdone;
    }

    /// <summary>
    /// Clears the notice once it has been shown.
    /// </summary>
    public bool HasJustSeenNewMapOfTheMoment()
    {
        bool somethingdone = false;
        if (ShouldNotifyNewMapOfTheMoment)
        {
            ShouldNotifyNewMapOfTheMoment = false;
            somethingdone = true;
            _hasLocallyUncommitedChanges = true;
        }
        return somethingdone;
    }

    /// <summary>
    /// Only the intro flag is printed.
    /// </summary>
    public override string ToString()
    {
        string str = "";
        str += "\t<b>HasSeenIntro =</b>" + HasSeenIntro;
        return str;
    }

}
