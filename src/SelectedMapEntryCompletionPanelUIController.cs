/*
 * Fills the completion preview for one map entry: an optional map-of-the-moment gauge, plus one
 * gauge per milestoned map. Each progress value is a fraction of money or days reached, read from
 * saved user data and set against the map's goal. Milestones are filled in order. Once one is
 * below 100 percent, every later one shows zero with no leaderboard. A null config hides the whole
 * panel.
 */
using System.Collections.Generic;
using UnityEngine;

public class SelectedMapEntryCompletionPanelUIController : MonoBehaviour
{
    [SerializeField]
    private CanvasGroup _canvasGroup;

    [SerializeField]
    private GameObject _additionalPreviewMapPanel;
    [SerializeField]
    private List<PreviewMapCompletionPanelUIController> _milestonedPreviewMaps;
    [SerializeField]
    private PreviewMapCompletionPanelUIController _mapOfTheMomentPreview;


    public void UpdateValues(bool mapEntryIsLocked, MapEntryConfigSO mapEntryConfig)
    {
        if (mapEntryConfig != null)
        {
            // The extra preview applies only when this entry is the library's map of the moment
            // and the user has unlocked it.
            var isMapOfTheMoment = ScriptableObjectsManager.MapEntryConfigLibrary.MapOfTheMomentEntryID == mapEntryConfig.ID && UserDataManager.HasUnlockedMapOfTheMoment();

            if (isMapOfTheMoment)
            {
                var mapConfig = ScriptableObjectsManager.MapEntryConfigLibrary.MapOfTheMomentMapConfig;
                var percent = 0.0f;
                var hasLeaderboard = false;

                // With a money goal, progress is the best total money reached over the goal.
                // Otherwise it is the best day index over the day goal, so day index 6 against 10
                // days gives 0.6.
                if (mapConfig.HasMoneyGoal)
                {
                    percent = (float)UserDataManager.GetMapMaxTotalMoney(mapEntryConfig.ID, mapConfig.MapID) / (float)mapConfig.TotalMoneyGoal;
                }
                else
                {
                    percent = (float)UserDataManager.GetLastBestDayIndex(mapEntryConfig.ID, mapConfig.MapID) / (float)mapConfig.TotalDaysGoal;
                }

                hasLeaderboard = mapConfig.HasLeaderboard;

                _mapOfTheMomentPreview.UpdateValues(percent, hasLeaderboard);
            }

            // The extra panel is shown or hidden on every update, so it disappears when another
            // entry is selected.
            _additionalPreviewMapPanel.SetActive(isMapOfTheMoment);

            var mapIsStillLocked = false;
            // The loop runs over the UI slots, not over the config list. Slots beyond the config's
            // milestone count are hidden, and config maps beyond the slot count get no slot.
            for (var i = 0; i < _milestonedPreviewMaps.Count; ++i)
            {
                if (i < mapEntryConfig.MilestonedMaps.Count)
                {
                    var percent = 0.0f;
                    var hasLeaderboard = false;

                    // Once an earlier milestone is incomplete, percent stays 0 and hasLeaderboard
                    // stays false for this slot.
                    if (!mapIsStillLocked)// No need to compute is we know the next map will be locked
                    {
                        var mapConfig = mapEntryConfig.MilestonedMaps[i];
                        percent = (float)UserDataManager.GetMapMaxTotalMoney(mapEntryConfig.ID, mapConfig.MapID) / (float)mapConfig.TotalMoneyGoal;
                        hasLeaderboard = mapConfig.HasLeaderboard;
                    }

                    _milestonedPreviewMaps[i].UpdateValues(percent, hasLeaderboard);
                    // The first incomplete milestone locks all later ones. With ratios 1.0, 0.4
                    // and 0.8, the slots show 1.0, 0.4 and 0.
                    if (!mapIsStillLocked && percent < 1.0f)
                        mapIsStillLocked = true;

                    _milestonedPreviewMaps[i].gameObject.SetActive(true);
                }
                else
                {
                    _milestonedPreviewMaps[i].gameObject.SetActive(false);
                }    
            }
            
            gameObject.SetActive(true);
        }
        else
        {
            gameObject.SetActive(false);
        }
    }

    public void SetAlpha(float alpha)
    {
        _canvasGroup.alpha = alpha;
    }
}
