/*
 * Copies the game-wide flags and counters of a GameData into read-only fields at version 0 and
 * prints them as one tab-separated line of bold-labelled values.
 */
using System;
using UnityEngine;

[Serializable]
public class SavedGameDataV0 : Vrs
{
    [SerializeField]
    public readonly int rzt; // ResetVersion
    [SerializeField]
    public readonly bool intro; // HasSeenIntro
    [SerializeField]
    public readonly int manualIndex; // ManualDiscoveredIndex
    [SerializeField]
    public readonly bool askR; // ShouldAskForReview
    [SerializeField]
    public readonly int nbAskR; // NbTimeHasAskedForReview
    [SerializeField]
    public readonly string idMotM; // ID PreviousMapOfTheMomentID
    [SerializeField]
    public readonly int mMotM; // Milestone PreviousMapOfTheMomentID
    [SerializeField]
    public readonly bool notifMotM;  // ShouldNotifyNewMapOfTheMoment

    /// <summary>
    /// Every value is read once from gameData here; the fields cannot change afterwards.
    /// </summary>
    public SavedGameDataV0(GameData gameData) : base(0)
    {
        rzt = gameData.ResetVersion;
        intro = gameData.HasSeenIntro;
        manualIndex = gameData.ManualDiscoveredIndex; 
        askR = gameData.ShouldAskForReview;
        nbAskR = gameData.NbTimeHasAskedForReview;
        // Without a previous map of the moment, idMotM stays null and mMotM stays 0, and ToString
        // then prints an empty value after the idMotM label.
        if (gameData.PreviousMapOfTheMomentID != null)
        {
            idMotM = gameData.PreviousMapOfTheMomentID.ID;
            mMotM = (int)gameData.PreviousMapOfTheMomentID.Milestone;
        }
        notifMotM = gameData.ShouldNotifyNewMapOfTheMoment;
    }

    public override string ToString()
    {
        // Booleans go through ToString and print as True or False; each label is preceded by a
        // tab.
        var res = "" + $"\t<b>v =</b>{v}"
                     + $"\t<b>reset =</b>{rzt}"
                     + $"\t<b>intro =</b>{intro.ToString()}"
                     + $"\t<b>manualIndex =</b>{manualIndex}"
                     + $"\t<b>shouldAsk =</b>{askR.ToString()}"
                     + $"\t<b>nbAsk =</b>{nbAskR}"
                     + $"\t<b>idMotM =</b>{idMotM}"
                     + $"\t<b>mMotM =</b>{mMotM}"
                     + $"\t<b>notifMotM =</b>{notifMotM.ToString()}";
        return res;
    }
}
