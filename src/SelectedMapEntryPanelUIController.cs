/*
 * Shows the selected map entry's title, vignette and lock state, then hands the entry config to
 * the completion panel. Lock state is decided per index. Entry 0 is always open. A later entry
 * opens when the previous entry's first milestoned map is completed, or when the entry has been
 * played before. A settings index can replace the predecessor check for every entry above it,
 * using a flag computed once in Awake. Axis data passed to RaiseOnMoveHandlingEvent is forwarded
 * to subscribers with this panel as sender.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class SelectedMapEntryPanelUIController : MonoBehaviour
{
    [SerializeField]
    private TextMeshProUGUI _mapTitle;
    [SerializeField]
    private Image _vignette;
    [SerializeField]
    private Image _lockedImage;
    [SerializeField]
    private Image _playableImage;

    [SerializeField]
    private SelectedMapEntryCompletionPanelUIController _completionPanelUIController;

    public GameObject SelectableGameObject;

    public event EventHandler<AxisEventData> OnMoveHandlingEvent;
    public void RaiseOnMoveHandlingEvent(AxisEventData args)
    {
        OnMoveHandlingEvent?.Invoke(this, args);
    }

    public bool IsLocked { get; private set; }

    /// <summary>
    /// The value -1 means no override index is set, and the completion flag is only computed when
    /// one is.
    /// </summary>
    int _unlockingIndex = -1;
    bool _unlockingIndexMainMapIsCompleted;

    private void Awake()
    {
        _unlockingIndex = ScriptableObjectsManager.Settings.UnLockMapEntryIndex;

        if (_unlockingIndex != -1)
        {
            // Completing the first milestoned map of either the override entry or the entry after
            // it counts. With index 2, completing entry 2 or 3 opens every entry above 2.
            _unlockingIndexMainMapIsCompleted = UserDataManager.IsEntryFirstMilestonedMapCompleted(_unlockingIndex) || UserDataManager.IsEntryFirstMilestonedMapCompleted(_unlockingIndex + 1);
        }
    }

    public void UpdateValues(int mapEntryIndex)
    {
        var mapEntryConfig = ScriptableObjectsManager.MapEntryConfigLibrary.GetMapEntryConfigAtIndex(mapEntryIndex);
        
        if (mapEntryConfig != null)
        {
            _mapTitle.text = mapEntryConfig.Title;
            _vignette.sprite = mapEntryConfig.Vignette;

            IsLocked = true;
            if (mapEntryIndex > 0)
            {
                // Entries above the override index share the cached flag. Entries at or below it
                // check their own predecessor, so entry 1 needs entry 0's first milestoned map
                // completed.
                if (_unlockingIndex != -1 && mapEntryIndex > _unlockingIndex)
                {
                    IsLocked = !_unlockingIndexMainMapIsCompleted;
                }
                else
                {
                    IsLocked = !UserDataManager.IsEntryFirstMilestonedMapCompleted(mapEntryIndex - 1);
                }

                if (IsLocked)
                {
                    // An entry that has been played before stays open even when the unlock
                    // condition fails.
                    IsLocked = !UserDataManager.HasEntryEverBeenPlayed(mapEntryIndex);
                }

                
            }
            else
            {
                IsLocked = false;
            }
        }
        else
        {
            DebugHelper.Log("No Map Entry at Index " + mapEntryIndex, false);
            // A missing entry gets placeholder text and counts as locked, and the completion panel
            // hides itself for the null config.
            _mapTitle.text = "NOT FOUND";
            _vignette.sprite = null;
            IsLocked = true;
        }
        
        _lockedImage.enabled = IsLocked;
        _playableImage.enabled = !IsLocked;

        _completionPanelUIController.UpdateValues(IsLocked, mapEntryConfig);
    }

    public void UpdateOpacity(float approximation)
    {
        // Opacity is full up to 0.32 and falls to zero at 0.5 and beyond. It is applied to the
        // title, all three images and the completion panel.
        var opacity = 1.0f;
        if (approximation > 0.32f)
        {
            opacity = Mathf.InverseLerp(0.5f, 0.32f, approximation);
        }

        _mapTitle.alpha = opacity;
        _vignette.SetAlpha(opacity);
        _lockedImage.SetAlpha(opacity);
        _playableImage.SetAlpha(opacity);

        _completionPanelUIController.SetAlpha(opacity);
    }
}
