/*
 * Fills one map entry card from a map config and saved progress. UpdateValues handles money-goal
 * and day-goal maps differently, locks the map unless the previous one was finished, sets the
 * completion state and picks the play button animation. For leaderboard maps it starts
 * GetUserScore without awaiting it. That task later fills in the rank and best score from the
 * leaderboard, or falls back to the local best when the board can't be reached. GetUserScore reads
 * MapHasAlreadyBeenFinished, so each branch of UpdateValues sets that flag before starting the
 * task.
 */
using System.Threading.Tasks;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class EntryMapPanelUIController : MonoBehaviour
{
    [SerializeField] private TextMeshProUGUI _totalDaysText;
    [SerializeField] private GameObject _moneyGoalPanel;
    [SerializeField] private TextMeshProUGUI _totalMoneyText;
    [SerializeField] private GameObject _podiumPanel;
    [SerializeField] private TextMeshProUGUI _lbRankText;
    [SerializeField] private Button _lbButton;
    [SerializeField] private Animator _lbButtonAnimator;
    [SerializeField] private TextMeshProUGUI _bestScoreText;
    [SerializeField] private GameObject _bestScorePanel;
    [SerializeField] private Image _bg;
    [SerializeField] private Animator _playButtonAnimator;
    [SerializeField] private SavedMapCompletionPanelUIController _completionPanelUIController;
    [SerializeField] private SavedMapCompletedPanelUIController _completedPanelUIController;

    /// <summary>
    /// The play button animator's parent object is what gets selected for navigation.
    /// </summary>
    public GameObject SelectableGameObject => _playButtonAnimator.transform.parent.gameObject;
    public bool MapIsLocked { get; private set; }
    public bool MapHasAlreadyBeenFinished { get; private set; }

    public void UpdateValues(bool previousMapHasAlreadyBeenFinished, string entryID, MapConfigSO mapConfig)
    {
        _totalDaysText.text = $"{mapConfig.TotalDaysGoal}";
        if (mapConfig.HasMoneyGoal)
        {
            _totalMoneyText.text = DataHelper.FormatMoney(mapConfig.TotalMoneyGoal);
            _moneyGoalPanel.SetActive(true);

            var localScore = UserDataManager.GetMapMaxTotalMoney(entryID, mapConfig.MapID);
            // The ratio is drawn by the completion panel, and 1 or more counts as finished. For
            // example, 600 earned against a goal of 1000 gives 0.6.
            var progression = (float) localScore / mapConfig.TotalMoneyGoal;
            // Locking depends only on the previous map, not on this map's own progress.
            MapIsLocked = !previousMapHasAlreadyBeenFinished;
            if (!MapIsLocked)
            {
                if (progression >= 1f)
                {
                    MapHasAlreadyBeenFinished = true;
                    if (mapConfig.HasLeaderboard)
                    {
                        _playButtonAnimator.Play("EntryMapPlayButtonLBAnimation");
                        _lbRankText.text = "-";
                        _podiumPanel.SetActive(true);
                        _lbButton.gameObject.SetActive(true);
                        // The discarded task runs on its own, and the rank shows "-" until it
                        // finishes. Exceptions inside it are not observed here.
                        _ = GetUserScore(mapConfig.Leaderboard, localScore);
                    }
                    else
                    {
                        _completionPanelUIController.Hide();
                        _completedPanelUIController.Show();
                        _bg.color = ScriptableObjectsManager.Settings.EntryMapCompleted_BGColor;
                        _bestScoreText.text = DataHelper.FormatMoney(localScore);
                        _bestScorePanel.SetActive(true);
                        _playButtonAnimator.Play("EntryMapPlayButtonPlayAnimation");
                    }
                }
                else
                {
                    // The completion panel's reveal runs as a coroutine owned by this component.
                    StartCoroutine(_completionPanelUIController.DoShow(progression));
                    _completedPanelUIController.Hide();
                    MapHasAlreadyBeenFinished = false;
                    _playButtonAnimator.Play("EntryMapPlayButtonPlayAnimation");
                }
            }
            else
            {
                _completionPanelUIController.Hide();
                _completedPanelUIController.Hide();
                MapHasAlreadyBeenFinished = false;
                _playButtonAnimator.Play("EntryMapPlayButtonLockedAnimation");
            }
        }
        else
        {
            _moneyGoalPanel.SetActive(false);
            
            _completionPanelUIController.Hide();
            _completedPanelUIController.Hide();
            
            MapIsLocked = !previousMapHasAlreadyBeenFinished;
            if (!MapIsLocked)
            {
                // A day-goal map counts as finished once the last best day index reaches
                // TotalDaysGoal.
                MapHasAlreadyBeenFinished = UserDataManager.GetLastBestDayIndex(entryID, mapConfig.MapID) >= mapConfig.TotalDaysGoal;
                if (mapConfig.HasLeaderboard)
                {
                    _playButtonAnimator.Play("EntryMapPlayButtonLBAnimation");
                    _lbRankText.text = "-";
                    _podiumPanel.SetActive(true);
                    _lbButton.gameObject.SetActive(true);
                    // Unfinished maps pass 0. GetUserScore only shows its local fallback when the
                    // map is finished, so that 0 is never displayed.
                    var localScore = MapHasAlreadyBeenFinished
                        ? UserDataManager.GetMapMaxTotalMoney(entryID, mapConfig.MapID)
                        : 0;
                    _ = GetUserScore(mapConfig.Leaderboard, localScore);
                }
                else
                {
                    _playButtonAnimator.Play("EntryMapPlayButtonPlayAnimation");
                    if (MapHasAlreadyBeenFinished)
                    {
                        _bg.color = ScriptableObjectsManager.Settings.EntryMapCompleted_BGColor;
                        _bestScoreText.text = DataHelper.FormatMoney(UserDataManager.GetMapMaxTotalMoney(entryID, mapConfig.MapID));
                        _bestScorePanel.SetActive(true);
                    }
                }
            }
            else
            {
                MapHasAlreadyBeenFinished = false;
                _playButtonAnimator.Play("EntryMapPlayButtonLockedAnimation");
            }
        }
    }

    /// <summary>
    /// Loads the player's entry from the leaderboard. If scores come back, it shows the first score
    /// and its rank and marks the card completed. If the load succeeds with no scores, it shows the
    /// local best only when the map is finished. If the load fails or the board is inaccessible, it
    /// plays the no-connection animation and, when finished, shows the local best.
    /// </summary>
    private async Task GetUserScore(LeaderboardSO lb, long localMaxTotalMoney)
    {
        var accessible = PersistenceManager.LeaderboardManager.IsAccessible(lb);
        if (accessible)
        {
            var res = await PersistenceManager.LeaderboardManager.LoadUserScore(lb, false);
            if (res.IsSuccessful)
            {
                _lbButtonAnimator.Play("EntryMapLBButtonLBAnimation");
                // Only the first entry is used. An empty or null list leaves the rank at "-".
                if (res.Scores != null && res.Scores.Count > 0)
                {
                    DebugHelper.Log(res.Scores[0].Rank + ": " + res.Scores[0].UserName + " " + res.Scores[0].Score);
                    _bg.color = ScriptableObjectsManager.Settings.EntryMapCompleted_BGColor;
                    _bestScoreText.text = DataHelper.FormatMoney(res.Scores[0].Score);
                    _bestScorePanel.SetActive(true);
                    _lbRankText.text = $"{res.Scores[0].Rank}";
                }
                else
                {
                    DebugHelper.Log(lb.name + ": no scores");
                    if (MapHasAlreadyBeenFinished)
                    {
                        _bestScoreText.text = DataHelper.FormatMoney(localMaxTotalMoney);
                        _bestScorePanel.SetActive(true);
                    }
                }
            }
            else
            {
                DebugHelper.Log(lb.name + ": no lb found or no connection?");
                // Setting this false sends a failed load into the same fallback as an inaccessible
                // board below.
                accessible = false;
            }
        }

        if (!accessible)
        {
            _lbButtonAnimator.Play("EntryMapLBButtonNoConnectionAnimation");
            if (MapHasAlreadyBeenFinished)
            {
                _bestScoreText.text = DataHelper.FormatMoney(localMaxTotalMoney);
                _bestScorePanel.SetActive(true);
            }
        }
    }
}
