/*
 * Runs the first-play guidance: timed sequences of hints and pointer graphics that fade in and out
 * or type themselves out, chained together by event methods that game code calls as the player
 * acts. Each hint group has an animate method that schedules its DOTween tweens and a reset method
 * that kills those tweens, restores alpha, scale and visible-character count, and deactivates the
 * objects. Four flags record which milestones (buying a shop, starting the first day,
 * accelerating) have happened, and they decide which sequence an event method shows or skips.
 * Start also shifts the top-bar widgets inside the device safe area.
 */
using TMPro;
using UnityEngine;

using UnityEngine.UI;
using I2.Loc;
using DG.Tweening;

public class TutorialController : MonoBehaviour, ITutorialController
{
    [SerializeField]
    TextMeshProUGUI _daysLeftText = null;

    [SerializeField]
    Image _daysLeftIndicatorImage = null;

    [SerializeField]
    TextMeshProUGUI _availableMoneyText = null;

    [SerializeField]
    Image _availableMoneyIndicatorImage = null;

    [SerializeField]
    TextMeshProUGUI _profitsText = null;

    [SerializeField]
    Image _playButtonIndicatorImage = null;

    [SerializeField]
    TextMeshPro _walkerEmergingText = null;
   
    [SerializeField]
    SpriteRenderer _walkerEmergingIndicatorImage = null;

    [SerializeField]
    TextMeshPro _greenEntranceText = null;

    [SerializeField]
    SpriteRenderer _greenEntranceIndicatorImage = null;

    [SerializeField]
    TextMeshPro _placeShopText = null;

    [SerializeField]
    TextMeshProUGUI _nicknameFootnoteText = null;

    [SerializeField]
    TextMeshProUGUI _freeshopFootnoteText = null;

    [SerializeField]
    TextMeshPro _startNewDayText = null;

    [SerializeField]
    TextMeshPro _observeDupesText = null;

    [SerializeField]
    TextMeshPro _suggestAccelerateText = null;

    [SerializeField]
    TextMeshPro _efficiencyText = null;

    /// <summary>
    /// Seconds per character for the type-on reveal; each sequence caps the total, e.g. 60
    /// characters × 0.05 = 3s becomes 2s for the walker hint.
    /// </summary>
    [SerializeField]
    float _durationPerChar = 0.05f;

    [SerializeField]
    GameController _gc = null;


    private bool _hasBoughtAShop = false;
    /// <summary>
    /// Starts true but is set false while the intro plays and set back to true only when the
    /// place-shop text finishes typing.
    /// </summary>
    private bool _allowShopEditing = true;
    private bool _hasStartedFirstDay = false;
    private bool _hasAccelerated = false;

    /// <summary>
    /// Guards the capture of the original X positions so repeated calls offset from the layout
    /// positions instead of stacking offsets.
    /// </summary>
    private bool _hasAlreadyMovedToSafeArea = false;
    private float _originalDaysLeftIndicatorPosX = 0f;
    private float _originalDaysLeftTextPosX = 0f;
    private float _originalAvailableMoneyIndicatorPosX = 0f;
    private float _originalAvailableMoneyTextPosX = 0f;
    private float _originalProfitTextPosX = 0f;

    public bool HasBoughtAShop { get { return _hasBoughtAShop; } }
    public bool AllowShopEditing { get { return _allowShopEditing; } }


    void Start()
    {
        MoveIntoSafeArea();
    }

    /// <summary>
    /// Public so it can be re-run after Start; the zero-duration DOMoveX tweens place each widget
    /// at original X plus the safe-area offset.
    /// </summary>
    public void MoveIntoSafeArea()
    {
        if (_hasAlreadyMovedToSafeArea == false)
        {
            _originalDaysLeftIndicatorPosX = _daysLeftIndicatorImage.gameObject.transform.position.x;
            _originalDaysLeftTextPosX = _daysLeftText.gameObject.transform.position.x;
            _originalAvailableMoneyIndicatorPosX = _availableMoneyIndicatorImage.gameObject.transform.position.x;
            _originalAvailableMoneyTextPosX = _availableMoneyText.gameObject.transform.position.x;
            _originalProfitTextPosX = _profitsText.gameObject.transform.position.x;

            _hasAlreadyMovedToSafeArea = true;
        }

        // Left
        float deviceSafeAreaEffectiveLeftX = Screen.safeArea.x;
        // The left shift is applied even without a notch, in which case safeArea.x is 0 and the
        // widgets stay at their original X.
        _daysLeftIndicatorImage.gameObject.transform.DOMoveX(_originalDaysLeftIndicatorPosX + deviceSafeAreaEffectiveLeftX, 0f);
        _daysLeftText.gameObject.transform.DOMoveX(_originalDaysLeftTextPosX + deviceSafeAreaEffectiveLeftX, 0f);

        // Right
        float deviceSafeAreaEffectiveRightX = Screen.safeArea.xMax - Screen.width; // negative means "cutout" at the right
        // Example: width 2436 and safeArea.xMax 2346 give -90, so the money and profit widgets
        // move 90 left; a gap of 10 or less is treated as no cutout.
        if (deviceSafeAreaEffectiveRightX < -10f) // skip this if there's actually no cutout
        {
            _availableMoneyIndicatorImage.gameObject.transform.DOMoveX(_originalAvailableMoneyIndicatorPosX + deviceSafeAreaEffectiveRightX, 0f);
            _availableMoneyText.gameObject.transform.DOMoveX(_originalAvailableMoneyTextPosX + deviceSafeAreaEffectiveRightX, 0f);

            _profitsText.gameObject.transform.DOMoveX(_originalProfitTextPosX + deviceSafeAreaEffectiveRightX, 0f);
        }
    }

    /// <summary>
    /// Clears every sequence so a new intro never overlaps tweens or visible hints left by an
    /// earlier one.
    /// </summary>
    private void ResetAnyTutorial()
    {
        ResetAndHideIntroTutorial();

        ResetAndHideGreenEntranceTutorial();

        ResetAndHideStartDayTutorial();

        ResetAndHideSuggestAccelerateTutorial();
        ResetAndHideAcknowledgeAccelerateTutorial();
    }

    #region Intro Tutorial

    /// <summary>
    /// Staggers the intro on one timeline measured from delay d: days-left in at d and out at
    /// d+2.8, budget at d+1.2 to d+4.0, walker hint typed from d+2.8 and faded at d+7.0, place-shop
    /// text from d+7.6. If a shop was already bought it shows the green-entrance hint after 2s
    /// instead.
    /// </summary>
    public void AnimateDisplayIntroTutorial(float delay)
    {
        ResetAnyTutorial();


        if (_hasBoughtAShop == false)
        {
            // Blocks shop editing until the place-shop text finishes typing, when the OnComplete
            // callback below sets it back to true.
            _allowShopEditing = false;

            float timeBetweenAppearDisappear = 2.8f;

            // Days Left

            _daysLeftText.gameObject.SetActive(true);
            // The fade-in and the later fade-out are separate tweens on the same target; the
            // second only starts once its longer delay has elapsed.
            _daysLeftText.DOFade(1f, 0.4f).SetEase(Ease.InSine).SetDelay(delay);
            _daysLeftText.DOFade(0f, 1f).SetEase(Ease.OutSine).SetDelay(delay + timeBetweenAppearDisappear);

            _daysLeftIndicatorImage.gameObject.SetActive(true);
            _daysLeftIndicatorImage.DOFade(1f, 0.4f).SetEase(Ease.InSine).SetDelay(delay);
            _daysLeftIndicatorImage.DOFade(0f, 1f).SetEase(Ease.OutSine).SetDelay(delay + timeBetweenAppearDisappear);

            delay += 1.2f;


            // Budget

            _availableMoneyText.gameObject.SetActive(true);
            _availableMoneyText.DOFade(1f, 0.4f).SetEase(Ease.InSine).SetDelay(delay);
            _availableMoneyText.DOFade(0f, 1f).SetEase(Ease.OutSine).SetDelay(delay + timeBetweenAppearDisappear);

            _profitsText.gameObject.SetActive(true);
            _profitsText.DOFade(1f, 0.4f).SetEase(Ease.InSine).SetDelay(delay);
            _profitsText.DOFade(0f, 1f).SetEase(Ease.OutSine).SetDelay(delay + timeBetweenAppearDisappear);

            _availableMoneyIndicatorImage.gameObject.SetActive(true);
            _availableMoneyIndicatorImage.DOFade(1f, 0.4f).SetEase(Ease.InSine).SetDelay(delay);
            _availableMoneyIndicatorImage.DOFade(0f, 1f).SetEase(Ease.OutSine).SetDelay(delay + timeBetweenAppearDisappear);

            delay += 1.6f;


            // Walker

            timeBetweenAppearDisappear = 4.2f;

            // Forces the localized string to refresh before its length is read, so the character
            // count and the type-on length match the current language.
            _walkerEmergingText.GetComponent<I2.Loc.Localize>().OnLocalize(true);

            int textCharCount = _walkerEmergingText.text.Length;
            float duration = Mathf.Min(textCharCount * _durationPerChar, 2f);
            _walkerEmergingText.gameObject.SetActive(true);
            // Reveals the text one character at a time by tweening maxVisibleCharacters up from
            // the 0 set in reset.
            _walkerEmergingText.DOMaxVisibleCharacters(textCharCount, duration).SetDelay(delay);
            _walkerEmergingText.DOFade(0f, 1f).SetEase(Ease.OutSine).SetDelay(delay + timeBetweenAppearDisappear);


            _walkerEmergingIndicatorImage.gameObject.SetActive(true);
            _walkerEmergingIndicatorImage.DOFade(1f, 0.4f).SetEase(Ease.InSine).SetDelay(delay);
            _walkerEmergingIndicatorImage.DOFade(0f, 1f).SetEase(Ease.OutSine).SetDelay(delay + timeBetweenAppearDisappear);

            _nicknameFootnoteText.gameObject.SetActive(true);
            // The nickname footnote trails the walker hint by 2.2s and only reaches 0.8 alpha.
            _nicknameFootnoteText.DOFade(0.8f, 0.8f).SetEase(Ease.InSine).SetDelay(delay + 2.2f);
            _nicknameFootnoteText.DOFade(0f, 1f).SetEase(Ease.OutSine).SetDelay(delay + timeBetweenAppearDisappear + 2.2f);

            delay += 4.8f;


            // Place shop

            _placeShopText.GetComponent<I2.Loc.Localize>().OnLocalize(true);

            textCharCount = _placeShopText.text.Length;
            // This text gets a larger cap of 3s, e.g. 80 characters × 0.05 = 4s is clamped to 3s.
            duration = Mathf.Min(textCharCount * _durationPerChar, 3f);
            _placeShopText.gameObject.SetActive(true);
            _placeShopText.DOMaxVisibleCharacters(textCharCount, duration).SetDelay(delay).OnComplete(() =>
            {
                _allowShopEditing = true;
            });


            _freeshopFootnoteText.gameObject.SetActive(true);
            // No fade-out is scheduled for this footnote; it stays until the intro reset hides it.
            _freeshopFootnoteText.DOFade(0.8f, 0.8f).SetEase(Ease.InSine).SetDelay(delay + 4.2f);



            // Arrows appear 2.4s after the place-shop text starts typing; the arrows and their
            // reset belong to GameController.
            _gc.DisplayShopPlaceHolderArrows(delay + 2.4f, -1f);
        }
        else
        {
            AnimateDisplayGreenEntranceTutorial(2f);
        }
    }

    /// <summary>
    /// DOKill(false) stops the tweens targeting each component without jumping them to their end
    /// values, so pending delayed fades never fire after a reset.
    /// </summary>
    void KillAnyIntroTutorialAnimation()
    {
        _daysLeftText.DOKill(false);
        _daysLeftIndicatorImage.DOKill(false);
        _availableMoneyText.DOKill(false);
        _availableMoneyIndicatorImage.DOKill(false);
        _profitsText.DOKill(false);
        _walkerEmergingText.DOKill(false);
        _walkerEmergingIndicatorImage.DOKill(false);
        _placeShopText.DOKill(false);
        _nicknameFootnoteText.DOKill(false);
        _freeshopFootnoteText.DOKill(false);
    }

    void ResetAndHideIntroTutorial()
    {
        KillAnyIntroTutorialAnimation();

        _gc.ResetAndHideShopPlaceHolderArrows();

        _daysLeftText.alpha = 0f;
        _daysLeftText.gameObject.SetActive(false);
        _daysLeftIndicatorImage.SetAlpha(0f);
        _daysLeftIndicatorImage.gameObject.SetActive(false);


        _availableMoneyText.alpha = 0f;
        _availableMoneyText.gameObject.SetActive(false);
        _profitsText.alpha = 0f;
        _profitsText.gameObject.SetActive(false);
        _availableMoneyIndicatorImage.SetAlpha(0f);
        _availableMoneyIndicatorImage.gameObject.SetActive(false);


        // The walker text is faded out by alpha, so alpha goes back to 1 and only the character
        // count hides it for the next reveal.
        _walkerEmergingText.maxVisibleCharacters = 0;
        _walkerEmergingText.alpha = 1f;
        _walkerEmergingText.gameObject.SetActive(false);
        _walkerEmergingIndicatorImage.SetAlpha(0f);
        _walkerEmergingIndicatorImage.gameObject.SetActive(false);


        _placeShopText.maxVisibleCharacters = 0;
        _placeShopText.gameObject.SetActive(false);
        _nicknameFootnoteText.alpha = 0f;
        _nicknameFootnoteText.gameObject.SetActive(false);
        _freeshopFootnoteText.alpha = 0f;
        _freeshopFootnoteText.gameObject.SetActive(false);
    }

    #endregion


    #region Start Day Turotial

    /// <summary>
    /// Shown only until the first day starts; the play-button pointer pulses forever until a reset
    /// kills its looping tweens.
    /// </summary>
    void AnimateDisplayStartDayTutorial()
    {
        if (_hasStartedFirstDay == false)
        {
            ResetAndHideStartDayTutorial();


            float delay = 0.2f;


            _startNewDayText.GetComponent<I2.Loc.Localize>().OnLocalize(true);
            int textCharCount = _startNewDayText.text.Length;
            float duration = Mathf.Min(textCharCount * _durationPerChar, 1.5f);
            _startNewDayText.gameObject.SetActive(true);
            _startNewDayText.DOMaxVisibleCharacters(textCharCount, duration).SetDelay(delay);



            _playButtonIndicatorImage.gameObject.SetActive(true);
            // The scale loop runs from the zero scale set by the reset up to 1.5 and back, because
            // SetLoops(-1, Yoyo) repeats without end.
            _playButtonIndicatorImage.transform.DOScale(new Vector3(1.5f, 1.5f, 1f), 2f).SetEase(Ease.InOutElastic).SetLoops(-1, LoopType.Yoyo).SetDelay(delay + 0.4f);
            _playButtonIndicatorImage.DOFade(0f, 2f).SetEase(Ease.OutSine).SetLoops(-1, LoopType.Yoyo).SetDelay(delay + 0.4f);
        }
    }

    /// <summary>
    /// The scale tween targets the transform, not the Image, so killing it needs its own DOKill on
    /// the transform.
    /// </summary>
    void KillAnyStartDayTutorialAnimation()
    {
        _startNewDayText.DOKill(false);
        _playButtonIndicatorImage.DOKill(false);
        _playButtonIndicatorImage.transform.DOKill(false);
    }

    void ResetAndHideStartDayTutorial()
    {
        KillAnyStartDayTutorialAnimation();

        _startNewDayText.maxVisibleCharacters = 0;
        _startNewDayText.alpha = 1;
        _startNewDayText.gameObject.SetActive(false);
        _playButtonIndicatorImage.SetAlpha(1);
        // Zero scale keeps the pointer invisible and is also the start value for the next pulse.
        _playButtonIndicatorImage.transform.localScale = Vector3.zero;
        _playButtonIndicatorImage.gameObject.SetActive(false);
    }

    #endregion


    #region Suggest Accelerate Tutorial

    /// <summary>
    /// Replays on every day start until the player accelerates; after a 12s wait the observe text
    /// types in, fades at 16s, and the suggest text plus the pulsing play pointer follow at 17s and
    /// 17.4s.
    /// </summary>
    void AnimateDisplaySuggestAccelerateTutorial()
    {
        if (_hasAccelerated == false)
        {
            ResetAndHideSuggestAccelerateTutorial();


            float delay = 12f;


            _observeDupesText.GetComponent<I2.Loc.Localize>().OnLocalize(true);
            int textCharCount = _observeDupesText.text.Length;
            float duration = Mathf.Min(textCharCount * _durationPerChar, 1.5f);
            _observeDupesText.gameObject.SetActive(true);
            _observeDupesText.DOMaxVisibleCharacters(textCharCount, duration).SetDelay(delay);
            _observeDupesText.DOFade(0f, 1f).SetEase(Ease.OutSine).SetDelay(delay + 4f);


            delay += 5f;
            _suggestAccelerateText.GetComponent<I2.Loc.Localize>().OnLocalize(true);
            textCharCount = _suggestAccelerateText.text.Length;
            duration = Mathf.Min(textCharCount * _durationPerChar, 1.5f);
            _suggestAccelerateText.maxVisibleCharacters = 0;
            _suggestAccelerateText.gameObject.SetActive(true);
            _suggestAccelerateText.DOMaxVisibleCharacters(textCharCount, duration).SetDelay(delay);



            // Uses the same play-button pointer as the start-day hint, which is why both reset
            // methods kill and hide it.
            _playButtonIndicatorImage.gameObject.SetActive(true);
            _playButtonIndicatorImage.transform.DOScale(new Vector3(1.5f, 1.5f, 1f), 2f).SetEase(Ease.InOutElastic).SetLoops(-1, LoopType.Yoyo).SetDelay(delay + 0.4f);
            _playButtonIndicatorImage.DOFade(0f, 2f).SetEase(Ease.OutSine).SetLoops(-1, LoopType.Yoyo).SetDelay(delay + 0.4f);
        }
    }

    void KillAnySuggestAccelerateTutorialAnimation()
    {
        _observeDupesText.DOKill(false);
        _suggestAccelerateText.DOKill(false);
        _playButtonIndicatorImage.DOKill(false);
        _playButtonIndicatorImage.transform.DOKill(false);
    }

    /// <summary>
    /// Resets both texts to full alpha and zero visible characters so the next reveal starts from
    /// nothing.
    /// </summary>
    void ResetAndHideSuggestAccelerateTutorial()
    {
        KillAnySuggestAccelerateTutorialAnimation();

        _observeDupesText.maxVisibleCharacters = 0;
        _observeDupesText.alpha = 1;
        _observeDupesText.gameObject.SetActive(false);
        _suggestAccelerateText.maxVisibleCharacters = 0;
        _suggestAccelerateText.alpha = 1;
        _suggestAccelerateText.gameObject.SetActive(false);
        _playButtonIndicatorImage.SetAlpha(1);
        _playButtonIndicatorImage.transform.localScale = Vector3.zero;
        _playButtonIndicatorImage.gameObject.SetActive(false);
    }

    #endregion


    #region Acknowledge Accelerate Tutorial

    /// <summary>
    /// The reveal and the fade-out 6s later run on unscaled time through SetUpdate(..., true), so
    /// Time.timeScale does not speed them up or hold them back.
    /// </summary>
    void AnimateDisplayAcknowledgeAccelerateTutorial()
    {
        ResetAndHideAcknowledgeAccelerateTutorial();


        float delay = 0.2f;

        _efficiencyText.GetComponent<I2.Loc.Localize>().OnLocalize(true);
        int textCharCount = _efficiencyText.text.Length;
        float duration = Mathf.Min(textCharCount * _durationPerChar, 2f);
        _efficiencyText.gameObject.SetActive(true);
        _efficiencyText.DOMaxVisibleCharacters(textCharCount, duration).SetUpdate(UpdateType.Normal, true).SetDelay(delay);
        _efficiencyText.DOFade(0f, 1f).SetEase(Ease.OutSine).SetUpdate(UpdateType.Normal, true).SetDelay(delay + 6f);
    }

    void ResetAndHideAcknowledgeAccelerateTutorial()
    {
        // Only the text is animated here, so a single DOKill on it covers this sequence.
        _efficiencyText.DOKill(false);
        _efficiencyText.maxVisibleCharacters = 0;
        _efficiencyText.alpha = 1;
        _efficiencyText.gameObject.SetActive(false);
    }

    #endregion


    #region Green Entrance Tutorial

    /// <summary>
    /// Does not reset first, so if it is called again while visible, the reveal tween restarts from
    /// the current character count.
    /// </summary>
    void AnimateDisplayGreenEntranceTutorial(float delay = 0.6f)
    {
        _greenEntranceText.GetComponent<I2.Loc.Localize>().OnLocalize(true);

        int textCharCount = _greenEntranceText.text.Length;
        float duration = Mathf.Min(textCharCount * _durationPerChar, 2f);
        _greenEntranceText.gameObject.SetActive(true);
        _greenEntranceText.DOMaxVisibleCharacters(textCharCount, duration).SetDelay(delay);


        _greenEntranceIndicatorImage.gameObject.SetActive(true);
        // The indicator fades in but has no fade-out; it stays visible until
        // ResetAndHideGreenEntranceTutorial runs.
        _greenEntranceIndicatorImage.DOFade(1f, 0.4f).SetEase(Ease.InSine).SetDelay(delay);
    }

    void KillAnyGreenEntranceTutorialAnimation()
    {
        _greenEntranceText.DOKill(false);
        _greenEntranceIndicatorImage.DOKill(false);
    }

    void ResetAndHideGreenEntranceTutorial()
    {
        KillAnyGreenEntranceTutorialAnimation();

        _greenEntranceText.maxVisibleCharacters = 0;
        _greenEntranceText.alpha = 1f;
        _greenEntranceText.gameObject.SetActive(false);
        _greenEntranceIndicatorImage.SetAlpha(0f);
        _greenEntranceIndicatorImage.gameObject.SetActive(false);
    }

    #endregion



    /// <summary>
    /// Each edit before the first purchase shows the green-entrance hint again; after a purchase it
    /// does nothing.
    /// </summary>
    public void OnEditingShop()
    {
        if (_hasBoughtAShop == false)
        {
            // means user haven't pressed Buy Shop yet in the tutorial

            AnimateDisplayGreenEntranceTutorial();
        }
    }

    /// <summary>
    /// Only the first purchase sets the flag and clears the intro; later purchases just try the
    /// start-day hint, which shows nothing once the first day has started.
    /// </summary>
    public void OnBuyShop()
    {
        if (_hasBoughtAShop == false)
        {
            _hasBoughtAShop = true;
            ResetAndHideIntroTutorial();
        }

        AnimateDisplayStartDayTutorial();
    }

    /// <summary>
    /// On the first day start it hides the start-day hint; every day start then tries the
    /// accelerate suggestion, which does nothing once the player has accelerated.
    /// </summary>
    public void OnStartingDay()
    {
        if (_hasStartedFirstDay == false)
        {
            _hasStartedFirstDay = true;

            ResetAndHideStartDayTutorial();
        }

        AnimateDisplaySuggestAccelerateTutorial();
    }

    /// <summary>
    /// Acts once: the first acceleration swaps the suggestion for the acknowledgement and later
    /// calls do nothing.
    /// </summary>
    public void OnAcceleratingDay(int daySpeed)
    {
        if (_hasAccelerated == false)
        {
            _hasAccelerated = true;

            ResetAndHideSuggestAccelerateTutorial();
            AnimateDisplayAcknowledgeAccelerateTutorial();
        }
    }

    /// <summary>
    /// Hides whichever accelerate hint applies to the current flag: the suggestion before any
    /// acceleration, the acknowledgement after it.
    /// </summary>
    public void OnEndingDay()
    {
        if (_hasAccelerated == false)
        {
            ResetAndHideSuggestAccelerateTutorial();
        }
        else
        {
            ResetAndHideAcknowledgeAccelerateTutorial();
        }
    }

    /// <summary>
    /// Only the green-entrance hint is cleared here; the other sequences are cleared by their own
    /// events.
    /// </summary>
    public void OnEndingGame()
    {
        ResetAndHideGreenEntranceTutorial();
    }
}
