/*
 * Asset holding one leaderboard's identifier on each platform store.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "LeaderboardSO", menuName = "Scriptable Objects/Leaderboard SO")]
public class LeaderboardSO : ScriptableObject
{
    public string SteamID;
    public string AppStoreID;
    public string GooglePlayID;
    public string XboxLiveID;
    public string MacAppStoreID;
    public string SwitchID;
    /// <summary>
    /// Hard-coded to false, whatever IDs are set.
    /// </summary>
    public bool HasLeaderboard { get { return false; } }
}
