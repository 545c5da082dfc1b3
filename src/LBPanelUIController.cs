using System.Text;
using System.Threading.Tasks;
using TMPro;
using UnityEngine;

/// <summary>
/// Leaderboard details of one map, opened from the map-entry screen. It opens only for a
/// leaderboard the LeaderboardManager can reach, and lists the scores around the player.
/// </summary>
public class LBPanelUIController : MonoBehaviour
{
    [SerializeField] private TextMeshProUGUI _scoresText;

    public void Display(LeaderboardSO leaderboard)
    {
        if (!PersistenceManager.LeaderboardManager.IsAccessible(leaderboard))
        {
            DebugHelper.Log("(LBPanelUIController) No accessible leaderboard to display");
            return;
        }

        // "-" stays until the asynchronous lookup fills the list in.
        _scoresText.text = "-";
        gameObject.SetActive(true);
        _ = LoadScores(leaderboard);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    private async Task LoadScores(LeaderboardSO leaderboard)
    {
        var res = await PersistenceManager.LeaderboardManager.LoadUserScore(leaderboard, true);
        if (res.IsSuccessful && res.Scores != null)
        {
            var lines = new StringBuilder();
            foreach (var score in res.Scores)
            {
                lines.AppendLine($"{score.Rank}. {score.UserName} {DataHelper.FormatMoney(score.Score)}");
            }
            _scoresText.text = lines.ToString();
        }
    }
}
