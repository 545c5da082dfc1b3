/*
 * Drives a panel over a list of saved days and routes back/resume input and arrow navigation
 * between the list and two buttons. DisplayPanel activates the panel, enables UI input maps chosen
 * by whether resuming is allowed, selects the current saved day and scrolls the list. HidePanel
 * clears the selection and disables every input map. Left/right moves from the selected day step
 * through the list, and at its first or last entry they hand focus to the back-to-list or resume
 * button. The remaining public calls pass straight through to the list controller.
 */
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class BackPanelUIController : MonoBehaviour
{
    /// <summary>
    /// These dedicated input actions jump focus straight to the back-to-list (left) or resume
    /// (right) button.
    /// </summary>
    private const int BackNavigationLeftAction = RewiredConsts.Action.SectionExit;
    private const int BackNavigationRightAction = RewiredConsts.Action.SectionResume;

    [SerializeField]
    private SavedDayListPanelUIController _savedDayListPanelUIController;

    [SerializeField]
    private Button _resumeButton;

    [SerializeField]
    private Button _backToListButton;

    private void Update()
    {
        // If both actions fire in the same frame, back-to-list wins because of the early return.
        if (InputControlsHelper.GetButtonDown(BackNavigationLeftAction))
        {
            EventSystem.current.SetSelectedGameObject(this._backToListButton.gameObject);
            return;
        }
        if (InputControlsHelper.GetButtonDown(BackNavigationRightAction))
        {
            EventSystem.current.SetSelectedGameObject(this._resumeButton.gameObject);
            return;
        }
    }

    private void Awake()
    {
        // Subscribed in Awake and removed in OnDestroy, so the handler lives as long as this
        // panel. SelectedSavedDayController is dereferenced here and must already exist when Awake
        // runs.
        _savedDayListPanelUIController.SelectedSavedDayController.OnMoveHandlingEvent += _selectedSavedDayController_OnMoveHandlingEvent;
    }

    private void OnDestroy()
    {
        _savedDayListPanelUIController.SelectedSavedDayController.OnMoveHandlingEvent -= _selectedSavedDayController_OnMoveHandlingEvent;
    }

    public void DisplayPanel(bool resumable = true)
    {
        // Hiding the resume button also changes right-move handling. That check uses
        // activeInHierarchy, so a right move past the last entry calls the next-entry handler
        // instead of focusing resume.
        _resumeButton.gameObject.SetActive(resumable);
        
        this.gameObject.SetActive(true);

        InputControlsHelper.SetMapsEnabled(true, RewiredConsts.Category.IG_UIDefault);
        
        EventSystem.current.SetSelectedGameObject(this._savedDayListPanelUIController.SelectedSavedDayController.SelectableGameObject);
        
        if(resumable)
        {
            InputControlsHelper.SetMapsEnabled(true, RewiredConsts.Category.IG_UIBackResumable);
            // The list scrolls to the stored last-day index plus one; for example, a stored 2
            // scrolls to entry 3.
            int savedDayIndex = UserDataManager.GameSession_LastPlayedMapLastDayIndex + 1;
            this._savedDayListPanelUIController.ForceScrollToSelectedIndex(savedDayIndex);
        }
        else
        {
            InputControlsHelper.SetMapsEnabled(true, RewiredConsts.Category.IG_UIBackNotResumable);
            this._savedDayListPanelUIController.ForceScrollToPenultimate();
        }

    }

    public void HidePanel()
    {
        // Selection is cleared and all input maps are disabled before the panel goes inactive,
        // including maps that DisplayPanel did not enable.
        EventSystem.current.SetSelectedGameObject(null);
        
        InputControlsHelper.SetAllMapsEnabled(false);

        this.gameObject.SetActive(false);
    }

    public int GetRestartableDayIndex()
    {
        return _savedDayListPanelUIController.GetRestartableDayIndex();
    }

    public void RefreshMapConfig()
    {
        _savedDayListPanelUIController.RefreshMapConfig();
    }

    /// <summary>
    /// Handles move events raised by the selected saved day. Left and right moves are marked as
    /// used with eventData.Use(), while up and down moves pass through untouched.
    /// </summary>
    private void _selectedSavedDayController_OnMoveHandlingEvent(object sender, AxisEventData eventData)
    {
        if (eventData.moveDir == MoveDirection.Left)
        {
            if (this._savedDayListPanelUIController.SelectedSavedDayIsTheFirst)
            {
                EventSystem.current.SetSelectedGameObject(this._backToListButton.gameObject);
            }
            else
            {
                this._savedDayListPanelUIController.OnMoveToPreviousButtonClick();
            }
            eventData.Use();
        }
        else if (eventData.moveDir == MoveDirection.Right)
        {
            if (this._savedDayListPanelUIController.SelectedSavedDayIsTheLast && this._resumeButton.gameObject.activeInHierarchy)
            {
                EventSystem.current.SetSelectedGameObject(this._resumeButton.gameObject);
            }
            else
            {
                this._savedDayListPanelUIController.OnMoveToNextButtonClick();
            }
            eventData.Use();
        }
    }
}
