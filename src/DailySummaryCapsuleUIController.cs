/*
 * Shows an end-of-day summary capsule. DoAnimateDisplay runs as a coroutine: it resets everything
 * through ResetAndHide, stretches the capsule open, scrambles the day's earnings and then the new
 * total into their text fields, and animates the star when the total beats the previous best.
 * AnimateMoveTotalMoneyToMoneyPanel separately flies a clone of the total along a curved path to a
 * destination marker. AnimateHide and ResetAndHide both clear IsDisplaying and kill the tweens
 * listed in DoKillAnyAnimation, but only ResetAndHide snaps the visuals back and deactivates the
 * object. The toggle buttons act as a single selection tracked by _selectedToggleType, which goes
 * back to Revenue on every reset.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class DailySummaryCapsuleUIController : MonoBehaviour
{
    [SerializeField] private TextMeshProUGUI _totalMoneyTextField;
    [SerializeField] private TextMeshProUGUI _totalMoneyTextFieldClone;
    [SerializeField] private Transform _totalMoneyCloneDestinationMarker;
    [SerializeField] private Transform _totalMoneyAnimationIntermediateMarker;
    [SerializeField] private TextMeshProUGUI _bestTotalMoneyTextField;
    [SerializeField] private TextMeshProUGUI _dailyMoneyTextField;
    [SerializeField] private Image _starImage;
    [SerializeField] private Image _towardImage;
    [SerializeField] private List<CapsuleToggleButtonUIController> _toggleButtons;
    [SerializeField] private Image _moveLeftGlyph;
    [SerializeField] private Image _moveRightGlyph;

    /// <summary>
    /// Starting selection. ResetAndHide restores this value, and ChangeSelectedToggleType reads it
    /// to find the button to deselect.
    /// </summary>
    private CapsuleToggleType _selectedToggleType = CapsuleToggleType.Revenue;
    /// <summary>
    /// Set only in Update and never cleared in this class, so once the glyphs are shown they stay
    /// active for the component's lifetime.
    /// </summary>
    private bool _isDisplayingControllerGlyphs;

    public CapsuleToggleType SelectedToggleType => _selectedToggleType;
    public bool IsDisplaying { get; private set; }
    
    /// <summary>
    /// Polls every frame while displayed. The flag stops the glyphs from being re-activated on each
    /// frame once a console platform or joystick is detected.
    /// </summary>
    private void Update()
    {
        if (IsDisplaying)
        {
            if (!_isDisplayingControllerGlyphs && (Application.isConsolePlatform || InputControlsHelper.GetControllerType() == Rewired.ControllerType.Joystick))
            {
                _isDisplayingControllerGlyphs = true;
                _moveLeftGlyph.gameObject.SetActive(true);
                _moveRightGlyph.gameObject.SetActive(true);
            }
        }
    }
    
    public IEnumerator DoAnimateDisplay(long currentTotalMoney, int dailyTotalAmountCharged, long previousBestTotalMoney)
    {
        // Resetting first stops leftover tweens and star state from an earlier display from
        // carrying over. It also deactivates the object, which is reactivated below.
        ResetAndHide();
        
        // Starts from the total before today's earnings so that the later scramble counts up to
        // the current total. For example, a current total of 1500 with 300 charged shows 1300
        // first.
        _totalMoneyTextField.text = DataHelper.FormatMoney(currentTotalMoney - dailyTotalAmountCharged);
        _dailyMoneyTextField.text = "0";
        // A best of 0 or less means there is no previous best, so the star and the best field stay
        // hidden.
        if (previousBestTotalMoney > 0)
        {
            _starImage.gameObject.SetActive(true);
            _bestTotalMoneyTextField.text = DataHelper.FormatMoney(previousBestTotalMoney);
            _bestTotalMoneyTextField.gameObject.SetActive(true);
        }
        
        gameObject.SetActive(true);
        // Y reaches full scale in 0.1 s while X takes 0.4 s, so the capsule appears to open
        // sideways. The 0.5 s wait covers both tweens.
        transform.DOScaleY(1f, 0.1f);
        transform.DOScaleX(1f, 0.4f).SetEase(Ease.OutSine);
        yield return new WaitForSeconds(0.5f);

        // Set only after the opening, so Update shows controller glyphs only once the capsule is
        // open.
        IsDisplaying = true;
        PersistenceManager.SoundManager.PlayDailySummarySound();
        yield return _dailyMoneyTextField.DOText(dailyTotalAmountCharged.ToString(), 0.6f, false, ScrambleMode.Numerals).WaitForCompletion();
        // Not awaited. A yoyo with 4 loops ends back at its starting X, and it runs alongside the
        // total's scramble.
        _towardImage.transform.DOLocalMoveX(15f, 0.4f).SetLoops(4, LoopType.Yoyo);
        yield return _totalMoneyTextField.DOText(DataHelper.FormatMoney(currentTotalMoney), 0.6f, false, ScrambleMode.Numerals).WaitForCompletion();
        // With a previous best of 0, any positive total takes this branch, but the new-best sound
        // is skipped by the inner check.
        if (currentTotalMoney > previousBestTotalMoney)
        {
            _starImage.DOColor(ScriptableObjectsManager.Settings.HighlightColor, 0.2f);
            _starImage.transform.DOPunchScale(new Vector3(1.2f, 1.2f, 1.2f), 0.4f, 10);
            _starImage.transform.DOLocalRotate(new Vector3(0, 0, 360 * 4), 0.6f, RotateMode.FastBeyond360);
            if (previousBestTotalMoney > 0)
            {
                PersistenceManager.SoundManager.PlayNewBestScoreSound();
            }
        }
        
        yield return null;
    }

    public void AnimateMoveTotalMoneyToMoneyPanel(long currentTotalMoney, float delay = 1.8f, float duration = 1f)
    {
        // Kills earlier clone tweens and resets alpha, scale and position to match the total
        // field, so repeated calls restart the flight cleanly.
        _totalMoneyTextFieldClone.DOKill();
        _totalMoneyTextFieldClone.transform.DOKill();
        _totalMoneyTextFieldClone.gameObject.SetActive(false);
        _totalMoneyTextFieldClone.alpha = 0;
        _totalMoneyTextFieldClone.transform.localScale = Vector3.one;
        _totalMoneyTextFieldClone.transform.localPosition = _totalMoneyTextField.transform.localPosition;
        _totalMoneyTextFieldClone.text = DataHelper.FormatMoney(currentTotalMoney);
        _totalMoneyTextFieldClone.gameObject.SetActive(true);
        // The fade-in starts 0.2 s before the move so the clone is visible when it sets off. With
        // the defaults, the fade starts at 1.6 s and the move at 1.8 s.
        _totalMoneyTextFieldClone.DOFade(0.8f, 0.6f).SetDelay(delay - 0.2f);
        // Grows to double size over the first half of the flight.
        _totalMoneyTextFieldClone.transform.DOScale(new Vector3(2, 2, 2), duration / 2).SetEase(Ease.InSine).SetDelay(delay);
        // Follows a Catmull-Rom curve through the intermediate marker to the destination, using
        // the markers' world positions.
        _totalMoneyTextFieldClone.transform
            .DOPath(
                new []
                {
                    _totalMoneyAnimationIntermediateMarker.position, 
                    _totalMoneyCloneDestinationMarker.position
                }, 
                duration, 
                PathType.CatmullRom,
                gizmoColor: default)
            .SetEase(Ease.InSine).SetDelay(delay);
        // The fade-out starts 0.1 s before the path ends. With the defaults it runs from 2.7 s to
        // 2.9 s, while the path finishes at 2.8 s.
        _totalMoneyTextFieldClone.DOFade(0, 0.2f).SetEase(Ease.InSine).SetDelay(delay + duration - 0.1f);
    }
    
    public void AnimateHide(float duration = 0.3f)
    {
        // Unlike ResetAndHide, this leaves the object active and only shrinks X, so the field
        // contents stay as they were.
        IsDisplaying = false;
        
        DoKillAnyAnimation();
        
        transform.DOScaleX(0f, duration).SetEase(Ease.OutSine);
    }
    
    public void ResetAndHide()
    {
        IsDisplaying = false;
        
        DoKillAnyAnimation();
        
        // Zero scale is the start state that DoAnimateDisplay tweens up from.
        transform.localScale = Vector3.zero;

        _towardImage.transform.localPosition = new Vector3(0f, 5f, 0f);

        _starImage.transform.localScale = Vector3.one;
        _starImage.transform.localRotation = Quaternion.identity;
        // Dark grey is the idle star colour. DoAnimateDisplay tweens it to the highlight colour on
        // a new best.
        _starImage.color = new Color(0.2f, 0.2f, 0.2f);
        _starImage.gameObject.SetActive(false);
        _bestTotalMoneyTextField.gameObject.SetActive(false);

        _selectedToggleType = CapsuleToggleType.Revenue;
        
        // SingleOrDefault returns null when no button has the type, and the ?. then skips the
        // call. It throws if two buttons share one type.
        _toggleButtons.SingleOrDefault(e => e.ToggleType == CapsuleToggleType.Revenue)?.SetSelected();
        _toggleButtons.SingleOrDefault(e => e.ToggleType == CapsuleToggleType.Refused)?.SetSelected(false);
        _toggleButtons.SingleOrDefault(e => e.ToggleType == CapsuleToggleType.Occupancy)?.SetSelected(false);
        
        gameObject.SetActive(false);
    }
    
    /// <summary>
    /// Covers the capsule, both scrambled text fields, the arrow image and the star. The clone's
    /// tweens are killed only in AnimateMoveTotalMoneyToMoneyPanel.
    /// </summary>
    private void DoKillAnyAnimation()
    {
        transform.DOKill();
        
        _dailyMoneyTextField.DOKill();
        _totalMoneyTextField.DOKill();
        
        _towardImage.transform.DOKill();
        _starImage.transform.DOKill();
        _starImage.DOKill();
    }

    /// <summary>
    /// Deselects the button for the old type before selecting the new one. Choosing the already
    /// selected type deselects and then reselects the same button.
    /// </summary>
    public void ChangeSelectedToggleType(CapsuleToggleType newCapsuleToggleType)
    {
        _toggleButtons.SingleOrDefault(e => e.ToggleType == _selectedToggleType)?.SetSelected(false);
        _selectedToggleType = newCapsuleToggleType;
        _toggleButtons.SingleOrDefault(e => e.ToggleType == _selectedToggleType)?.SetSelected();
    }
}
