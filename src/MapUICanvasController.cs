/*
 * Acts as the hub of the map scene's canvas. It exposes child panels as public fields for other
 * scripts and turns inspector button callbacks into C# events that game logic subscribes to. Each
 * Raise method copies its delegate to a local before the null check, so an unsubscribe between
 * check and call cannot cause a null invocation. Deselects of the back and manual buttons are
 * merged into one pause-menu deselect event, subscribed in Awake and removed in OnDestroy.
 * MoveIntoSafeArea shifts edge widgets horizontally by the screen's safe-area insets.
 */
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.EventSystems;

public class MapUICanvasController : MonoBehaviour
{
    #region Child of the Canvas directly accessed

    public GameObject BackButton;
    public BackPanelUIController BackPanelUIController;

    public GameObject ManualButton;
    public ManualPanelUIController ManualPanelUIController;

    public CompletionPanelUIController CompletionPanelUIController;
    public MoneyPanelUIController MoneyPanelUIController;

    public DailySummaryCapsuleUIController DailySummaryCapsuleUIController;
    public DailyInfluencerSummaryPanelUIController DailyInfluencerSummaryPanelUIController;
    public WelcomePanelUIController WelcomePanelUIController;
    public FreeShopPanelUIController FreeShopPanelUIController;

    public MapMessagePanelUIController MessagePanelUIController;
    public MapMessagePanelUIController FootNotePanelUIController;

    public LostAnimationPanelUIController LostAnimationPanelUIController;
    public WonAnimationPanelUIController WonAnimationPanelUIController;

    public InGameNavigationController InGameNavigationController;
    #endregion

    #region Events

    //This event will be triggered when the player requests to pause the game
    public event EventHandler OnBackButtonClickEvent;
    private void RaiseOnBackButtonClickEvent()
    {
        EventHandler handler = OnBackButtonClickEvent;
        if (handler != null)
        {
            handler(this, new EventArgs());
        }
    }

    //This event will be triggered when the player requests to quit the current map
    public event EventHandler OnBackPanelQuitEvent;
    private void RaiseOnBackPanelQuitEvent()
    {
        EventHandler handler = OnBackPanelQuitEvent;
        if (handler != null)
        {
            handler(this, new EventArgs());
        }
    }

    //This event will be triggered when the player requests to return to the current from the pause menu
    public event EventHandler OnBackPanelResumeEvent;
    private void RaiseOnBackPanelResumeEvent()
    {
        EventHandler handler = OnBackPanelResumeEvent;
        if (handler != null)
        {
            handler(this, new EventArgs());
        }
    }

    //This event will be triggered when the player requests to restart a previous day 
    public event EventHandler<IntEventArgs> OnBackPanelRestartDayEvent;
    /// <summary>
    /// Carries the day index that the back panel reports at click time.
    /// </summary>
    private void RaiseOnBackPanelRestartDayEvent(int i)
    {
        EventHandler<IntEventArgs> handler = OnBackPanelRestartDayEvent;
        if (handler != null)
        {
            handler(this, new IntEventArgs(i));
        }
    }

    //This event will be triggered when the player clicks the button to start the game whitout telling which level
    public event EventHandler OnPlayButtonClickEvent;
    private void RaiseOnPlayButtonClickEvent()
    {
        EventHandler handler = OnPlayButtonClickEvent;
        if (handler != null)
        {
            handler(this, new EventArgs());
        }
    }

    //This event will be triggered when the player clicks the button to give more details about the level objective
    public event EventHandler OnObjectiveDetailButtonClickEvent;
    private void RaiseOnObjectiveDetailButtonClickEvent()
    {
        EventHandler handler = OnObjectiveDetailButtonClickEvent;
        if (handler != null)
        {
            handler(this, new EventArgs());
        }
    }

    //This event will be triggered when the player clicks the manual button
    public event EventHandler OnManualButtonClickEvent;
    private void RaiseOnManualButtonClickEvent()
    {
        EventHandler handler = OnManualButtonClickEvent;
        if (handler != null)
        {
            handler(this, new EventArgs());
        }
    }

    //This event will be triggered when the player requests to return to the current page of the manual
    public event EventHandler OnManualPanelResumeEvent;
    private void RaiseOnManualPanelResumeEvent()
    {
        EventHandler handler = OnManualPanelResumeEvent;
        if (handler != null)
        {
            handler(this, new EventArgs());
        }
    }

    //This event will be triggered when the player clicks the capsule toggle button
    public event EventHandler<IntEventArgs> OnDailySummaryCapsuleToggleButtonClickEvent;
    /// <summary>
    /// The enum travels as its int value in IntEventArgs, and subscribers cast it back.
    /// </summary>
    private void RaiseOnDailySummaryCapsuleToggleButtonClickEvent(CapsuleToggleType capsuleToggleType)
    {
        EventHandler<IntEventArgs> handler = OnDailySummaryCapsuleToggleButtonClickEvent;
        if (handler != null)
        {
            handler(this, new IntEventArgs((int)capsuleToggleType));
        }
    }

    //This event will be triggered when the player leaves the  button in the pause menu
    public event EventHandler<BaseEventData> OnPauseMenuButtonDeselectEvent;
    /// <summary>
    /// Forwards the original UI event data instead of empty args, so subscribers receive the
    /// deselect details.
    /// </summary>
    private void RaiseOnPauseMenuButtonDeselectEvent(BaseEventData eventData)
    {
        EventHandler<BaseEventData> handler = OnPauseMenuButtonDeselectEvent;
        if (handler != null)
        {
            handler(this, eventData);
        }
    }

    #endregion

    #region Methods

    /// <summary>
    /// Set by the first MoveIntoSafeArea call. The original X positions are captured only then, so
    /// later calls offset from the original layout instead of stacking offsets.
    /// </summary>
    private bool _hasAlreadyMovedToSafeArea = false;
    private float _originalCompletionPosX;
    private float _originalBackButtonPosX;
    private float _originalManualButtonPosX;
    private float _originalMoneyPanelPosX;
    private float _originalFreeShopPanelPosX;

    /// <summary>
    /// Safe to call repeatedly, because each call recomputes from the stored originals. Example:
    /// with an original x of 50 and safeArea.x of 44 the widget goes to 94; a later call with an
    /// inset of 0 returns it to 50.
    /// </summary>
    public void MoveIntoSafeArea()
    {
        if (!_hasAlreadyMovedToSafeArea)
        {
            _originalCompletionPosX = CompletionPanelUIController.gameObject.transform.position.x;
            _originalBackButtonPosX = BackButton.gameObject.transform.position.x;
            _originalManualButtonPosX = ManualButton.gameObject.transform.position.x;
            _originalMoneyPanelPosX = MoneyPanelUIController.gameObject.transform.position.x;
            _originalFreeShopPanelPosX = FreeShopPanelUIController.gameObject.transform.position.x;
            _hasAlreadyMovedToSafeArea = true;
        }

        // The left inset moves the left-side widgets (completion panel, back and manual buttons)
        // right by that amount.
        float offsetX = Screen.safeArea.x;
        // A zero-duration DOMoveX places the widget at once through DOTween instead of animating
        // it.
        CompletionPanelUIController.gameObject.transform.DOMoveX(_originalCompletionPosX + offsetX, 0f);
        BackButton.gameObject.transform.DOMoveX(_originalBackButtonPosX + offsetX, 0f);
        ManualButton.gameObject.transform.DOMoveX(_originalManualButtonPosX + offsetX, 0f);

        // This is zero or negative, and its magnitude is the right inset. It is applied only
        // beyond 10 units; otherwise the originals are restored. Example: width 2436 and xMax 2334
        // give -102, so both panels move left 102, while xMax 2430 gives -6 and no shift.
        float offXMax = Screen.safeArea.xMax - Screen.width;
        if (offXMax < -10f)
        {
            MoneyPanelUIController.gameObject.transform.DOMoveX(_originalMoneyPanelPosX + offXMax, 0f);
            FreeShopPanelUIController.gameObject.transform.DOMoveX(_originalFreeShopPanelPosX + offXMax, 0f);
        }
        else
        {
            MoneyPanelUIController.gameObject.transform.DOMoveX(_originalMoneyPanelPosX, 0f);
            FreeShopPanelUIController.gameObject.transform.DOMoveX(_originalFreeShopPanelPosX, 0f);
        }
    }

    #endregion

    #region Unity lifecyle

    /// <summary>
    /// Subscriptions made here are removed in OnDestroy, so the buttons' visualizers keep no
    /// handlers from a destroyed canvas.
    /// </summary>
    private void Awake()
    {
        BackButton.GetComponent<UISelectionVisualizer>().OnDeselectEvent += BackButton_OnDeselectEvent;
        ManualButton.GetComponent<UISelectionVisualizer>().OnDeselectEvent += ManualButton_OnDeselectEvent;
    }

    private void OnDestroy()
    {
        BackButton.GetComponent<UISelectionVisualizer>().OnDeselectEvent -= BackButton_OnDeselectEvent;
        ManualButton.GetComponent<UISelectionVisualizer>().OnDeselectEvent -= ManualButton_OnDeselectEvent;
    }

    #endregion

    #region Event management

    /// <summary>
    /// The back and manual buttons both feed the same pause-menu deselect event, so subscribers
    /// cannot tell them apart by event type.
    /// </summary>
    private void BackButton_OnDeselectEvent(object sender, BaseEventData e)
    {
        RaiseOnPauseMenuButtonDeselectEvent(e);
    }

    private void ManualButton_OnDeselectEvent(object sender, BaseEventData e)
    {
        RaiseOnPauseMenuButtonDeselectEvent(e);
    }

    public void OnBackButtonClick()
    {
        RaiseOnBackButtonClickEvent();
    }

    public void OnBackPanelQuitButtonClick()
    {
        RaiseOnBackPanelQuitEvent();
    }

    public void OnBackPanelResumeButtonClick()
    {
        RaiseOnBackPanelResumeEvent();
    }

    public void OnRestartButtonClick()
    {
        // The restartable day index is read from the back panel at the moment of the click.
        RaiseOnBackPanelRestartDayEvent(BackPanelUIController.GetRestartableDayIndex());
    }

    public void OnPlayButtonClick()
    {
        RaiseOnPlayButtonClickEvent();
    }

    public void OnObjectiveDetailButtonClick()
    {
        RaiseOnObjectiveDetailButtonClickEvent();
    }

    public void OnManualButtonClick()
    {
        RaiseOnManualButtonClickEvent();
    }

    public void OnManualPanelResumeButtonClick()
    {
        RaiseOnManualPanelResumeEvent();
    }

    /// <summary>
    /// Takes an int, which inspector-bound UnityEvent calls can pass, and casts it to
    /// CapsuleToggleType.
    /// </summary>
    public void OnDailySummaryCapsuleToggleButtonClick(int capsuleToggleTypeAsInt)
    {
        CapsuleToggleType capsuleToggleType = (CapsuleToggleType)capsuleToggleTypeAsInt;
        // Clicking the toggle that is already selected does nothing, with no state change and no
        // event.
        if (DailySummaryCapsuleUIController.SelectedToggleType != capsuleToggleType)
        {
            DailySummaryCapsuleUIController.ChangeSelectedToggleType(capsuleToggleType);
            RaiseOnDailySummaryCapsuleToggleButtonClickEvent(capsuleToggleType);
        }
    }


    #endregion
}
