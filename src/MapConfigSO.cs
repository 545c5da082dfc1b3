/*
 * Asset describing one playable map: its scene, optional music override, per-day money goals,
 * starting money and play rules, plus its leaderboard, achievement and SolucePrefab.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
[CreateAssetMenu(fileName = "MapConfigSO", menuName = "Scriptable Objects/Map Config SO")]
public class MapConfigSO : ScriptableObject
{
    public MapID MapID;
    public string SceneName;
    public AudioClip OverrideMusic;
    public List<long> DailyGoals;
    public long StartingMoney;
    public bool ForceToAccept;
    public int StartingNbFreeShop = 1;
    public bool AllowAwaitingAction = true;
    public bool Continuable = true;
    public MapChainingEnum ChainType;
    public LeaderboardSO Leaderboard;
    public AchievementEnum Achievement;
    public GameObject SolucePrefab;
    [SerializeField]
    private bool _lastDailyGoalIsObjective = true;
    
    /// <summary>
    /// The &amp;&amp; order checks Count before TotalMoneyGoal, which would throw on an empty list.
    /// </summary>
    public bool HasMoneyGoal => _lastDailyGoalIsObjective && DailyGoals.Count > 0 && TotalMoneyGoal > 0;
    public int TotalDaysGoal => DailyGoals.Count;
    /// <summary>
    /// The last daily goal is the total goal; goals {100, 250, 600} give 3 days and a 600 target.
    /// </summary>
    public long TotalMoneyGoal => DailyGoals[DailyGoals.Count - 1];
    /// <summary>
    /// False when no leaderboard asset is assigned.
    /// </summary>
    public bool HasLeaderboard => Leaderboard?.HasLeaderboard ?? false;
}
