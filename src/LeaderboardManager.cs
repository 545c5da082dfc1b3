using System.Collections.Generic;
using System.Threading.Tasks;
using UnityEngine;

/// <summary>
/// Reports and reads the platform leaderboards listed in LeaderboardSOs. It goes no further than
/// the StoreManager and the LeaderboardSO let it: without an authenticated store that has
/// leaderboards, nothing is sent and every load fails.
/// </summary>
public class LeaderboardManager : MonoBehaviour
{
    public class LBScore
    {
        public int Rank;
        public string UserName;
        public long Score;
    }

    public class LBResult
    {
        public bool IsSuccessful;
        public List<LBScore> Scores = new List<LBScore>();
    }

    public void Init()
    {
        DebugHelper.Log("LeaderboardManager init");
    }

    public bool IsAccessible(LeaderboardSO leaderboard)
    {
        StoreManager store = PersistenceManager.StoreManager;
        return leaderboard != null && leaderboard.HasLeaderboard
            && store != null && store.IsAuthenticated && store.HasLeaderboards;
    }

    public void ReportScore(int score, LeaderboardSO leaderboard)
    {
        if (!IsAccessible(leaderboard))
        {
            DebugHelper.Log("(LeaderboardManager) Score " + score + " not sent: no accessible leaderboard");
            return;
        }
    }

    public Task<LBResult> LoadUserScore(LeaderboardSO leaderboard, bool aroundUser)
    {
        return Task.FromResult(new LBResult { IsSuccessful = false });
    }
}
