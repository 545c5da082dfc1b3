/*
 * Runs a first-mission tutorial overlay with DOTween. It fades in hints for days left, money and
 * profits, types out entrance hints one character at a time, and shows a purple-entrance hint,
 * with each step placed on one timeline through start delays. Each display first kills and hides
 * every tutorial element, so a repeated call starts again from a hidden state. Game events arrive
 * through the interface callbacks: the first shop purchase swaps the intro for a pulsing
 * play-button hint, the first day start removes that hint, and game end hides the purple-entrance
 * hint.
 */
using DG.Tweening;
using I2.Loc;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class TutorialController_M1 : MonoBehaviour, ITutorialController
{
    public bool HasBoughtAShop
    {
        get
        {
            return _hasBoughtAShop;
        }
    }

    public bool AllowShopEditing
    {
        get
        {
            return _allowShopEditing;
        }
    }

    [SerializeField]
    private TextMeshProUGUI _daysLeftText;

    [SerializeField]
    private Image _daysLeftIndicatorImage;

    [SerializeField]
    private TextMeshProUGUI _availableMoneyText;

    [SerializeField]
    private Image _availableMoneyIndicatorImage;

    [SerializeField]
    private TextMeshProUGUI _profitsText;

    [SerializeField]
    private Image _playButtonIndicatorImage;

    [SerializeField]
    private TextMeshPro _purpleEntranceText;

    [SerializeField]
    private SpriteRenderer _purpleEntranceIndicatorImage;

    [SerializeField]
    private TextMeshPro _entranceFrequencyText;

    [SerializeField]
    private TextMeshPro _entranceOrderText;

    [SerializeField]
    private GameController _gc;

    private bool _hasBoughtAShop;

    /// <summary>
    /// Starts true. It is set false only while the intro plays, and the completion callback of the
    /// entrance-frequency typing sets it back to true.
    /// </summary>
    private bool _allowShopEditing = true;

    private bool _hasStartedFirstDay;

    [SerializeField]
    private float _durationPerChar = 0.05f;

    /// <summary>
    /// Makes sure the layout positions are recorded once, so later calls offset from the original
    /// positions and not from already shifted ones.
    /// </summary>
    private bool _hasAlreadyMovedToSafeArea;

    private float _originalDaysLeftIndicatorPosX;

    private float _originalDaysLeftTextPosX;

    private float _originalAvailableMoneyIndicatorPosX;

    private float _originalAvailableMoneyTextPosX;

    private float _originalProfitTextPosX;

    private void Start()
    {
        MoveIntoSafeArea();
    }

    /// <summary>
    /// Shifts the left-side elements right by the left inset. It shifts the right-side elements by
    /// the right inset, computed as safeArea.xMax minus screen width. For example, width 2436 and
    /// xMax 2392 give -44, which moves money and profits 44 units left.
    /// </summary>
    public void MoveIntoSafeArea()
    {
        if (!_hasAlreadyMovedToSafeArea)
        {
            _originalDaysLeftIndicatorPosX = _daysLeftIndicatorImage.gameObject.transform.position.x;
            _originalDaysLeftTextPosX = _daysLeftText.gameObject.transform.position.x;
            _originalAvailableMoneyIndicatorPosX = _availableMoneyIndicatorImage.gameObject.transform.position.x;
            _originalAvailableMoneyTextPosX = _availableMoneyText.gameObject.transform.position.x;
            _originalProfitTextPosX = _profitsText.gameObject.transform.position.x;
            _hasAlreadyMovedToSafeArea = true;
        }

        float left = Screen.safeArea.x;
        _daysLeftIndicatorImage.gameObject.transform.DOMoveX(_originalDaysLeftIndicatorPosX + left, 0f);
        _daysLeftText.gameObject.transform.DOMoveX(_originalDaysLeftTextPosX + left, 0f);
        
        float right = Screen.safeArea.xMax - Screen.width;

        // Right insets no larger than 10 units are ignored, so the right-side elements stay where
        // they are.
        if (right < -10f)
        {
            _availableMoneyIndicatorImage.gameObject.transform.DOMoveX(_originalAvailableMoneyIndicatorPosX + right, 0f);
            _availableMoneyText.gameObject.transform.DOMoveX(_originalAvailableMoneyTextPosX + right, 0f);
            _profitsText.gameObject.transform.DOMoveX(_originalProfitTextPosX + right, 0f);
        }
    }

    private void ResetAnyTutorial()
    {
        ResetAndHideIntroTutorial();
        ResetAndHidePurpleEntranceTutorial();
        ResetAndHideStartDayTutorial();
    }

    /// <summary>
    /// Timeline for start delay d: days-left fades in at d and starts fading out at d+2.8. Money
    /// and profits fade in at d+1.2 and start fading out at d+4.0. Frequency typing starts at
    /// d+5.6, order typing at d+7.2, the shop arrows at d+9.7 and the purple hint at d+3.2.
    /// </summary>
    public void AnimateDisplayIntroTutorial(float delay)
    {
        ResetAnyTutorial();
        if (!_hasBoughtAShop)
        {
            _allowShopEditing = false;
            float flickerDuration = 2.8f;
            
            _daysLeftText.gameObject.SetActive(true);
            _daysLeftText.DOFade(1f, 0.4f).SetEase(Ease.InSine).SetDelay(delay);
            // Queued at the same time as the fade-in but delayed by flickerDuration, so the
            // element stays fully visible for about 2.4 seconds before fading.
            _daysLeftText.DOFade(0f, 1f).SetEase(Ease.OutSine).SetDelay(delay + flickerDuration);
            
            _daysLeftIndicatorImage.gameObject.SetActive(true);
            _daysLeftIndicatorImage.DOFade(1f, 0.4f).SetEase(Ease.InSine).SetDelay(delay);
            _daysLeftIndicatorImage.DOFade(0f, 1f).SetEase(Ease.OutSine).SetDelay(delay + flickerDuration);
            
            delay += 1.2f;

            _availableMoneyText.gameObject.SetActive(true);
            _availableMoneyText.DOFade(1f, 0.4f).SetEase(Ease.InSine).SetDelay(delay);
            _availableMoneyText.DOFade(0f, 1f).SetEase(Ease.OutSine).SetDelay(delay + flickerDuration);
            
            _profitsText.gameObject.SetActive(true);
            _profitsText.DOFade(1f, 0.4f).SetEase(Ease.InSine).SetDelay(delay);
            _profitsText.DOFade(0f, 1f).SetEase(Ease.OutSine).SetDelay(delay + flickerDuration);
            
            _availableMoneyIndicatorImage.gameObject.SetActive(true);
            _availableMoneyIndicatorImage.DOFade(1f, 0.4f).SetEase(Ease.InSine).SetDelay(delay);
            _availableMoneyIndicatorImage.DOFade(0f, 1f).SetEase(Ease.OutSine).SetDelay(delay + flickerDuration);

            delay += 4.4f;
            // Forces the localized string before its length is read, so the typing covers the text
            // of the current language.
            _entranceFrequencyText.GetComponent<Localize>().OnLocalize(true);
            int entranceFrequencyTextLength = _entranceFrequencyText.text.Length;
            float durationMaxTextEntrance = 1.6f;
            _entranceFrequencyText.gameObject.SetActive(true);
            // Duration is the character count in seconds, capped at 1.6. One character takes 1
            // second and two or more take 1.6.
            _entranceFrequencyText
                .DOMaxVisibleCharacters(entranceFrequencyTextLength, Mathf.Min(entranceFrequencyTextLength * 1f, durationMaxTextEntrance))
                .SetDelay(delay)
                .OnComplete(() => {

                    // Shop editing is allowed again only once this typing completes.
                    _allowShopEditing = true;
                    
                });
            
            delay += 1.6f;

            _entranceOrderText.GetComponent<Localize>().OnLocalize(true);
            int entranceOrderTextLength = _entranceOrderText.text.Length;
            float durationOrderTextEntrance = 2.5f;

            _entranceOrderText.gameObject.SetActive(true);
            _entranceOrderText
                .DOMaxVisibleCharacters(entranceOrderTextLength, Mathf.Min(entranceOrderTextLength * 1f, durationOrderTextEntrance))
                .SetDelay(delay);

            _gc.DisplayShopPlaceHolderArrows(delay + 2.5f);

            // delay is d+7.2 here, so subtracting 4 starts the purple hint at d+3.2, while the
            // money hints are still showing.
            AnimateDisplayPurpleEntranceTutorial(delay - 4f);
        }
        else
        {
            // After a shop has been bought, only the purple-entrance hint is replayed, 2 seconds
            // after the call.
            AnimateDisplayPurpleEntranceTutorial( 2f);
        }

    }
    
    private void KillAnyIntroTutorialAnimation()
    {
        _daysLeftText.DOKill();
        _daysLeftIndicatorImage.DOKill();
        _availableMoneyText.DOKill();
        _availableMoneyIndicatorImage.DOKill();
        _profitsText.DOKill();
        _entranceFrequencyText.DOKill();
        _entranceOrderText.DOKill();
    }
    
    /// <summary>
    /// Sets alpha and maxVisibleCharacters to zero because the fade-ins and typing tweens animate
    /// upward from those values.
    /// </summary>
    private void ResetAndHideIntroTutorial()
    {
        KillAnyIntroTutorialAnimation();

        _gc.ResetAndHideShopPlaceHolderArrows();
        
        _daysLeftText.alpha = 0f;
        _daysLeftText.gameObject.SetActive(false);
        _daysLeftIndicatorImage.SetAlpha( 0f);
        _daysLeftIndicatorImage.gameObject.SetActive(false);

        
        _availableMoneyText.alpha = 0f;
        _availableMoneyText.gameObject.SetActive(false);
        _profitsText.alpha = 0f;
        _profitsText.gameObject.SetActive(false);
        
        _availableMoneyIndicatorImage.SetAlpha( 0f);
        _availableMoneyIndicatorImage.gameObject.SetActive(false);

        _entranceFrequencyText.maxVisibleCharacters = 0;
        _entranceFrequencyText.gameObject.SetActive(false);
        
        _entranceOrderText.maxVisibleCharacters = 0;
        _entranceOrderText.gameObject.SetActive(false);
    }

    /// <summary>
    /// Does nothing once the first day has started. The hint grows from zero scale to 1.5 and fades
    /// from full to zero over 2 seconds, then yoyos forever starting at 0.6 seconds.
    /// </summary>
    private void AnimateDisplayStartDayTutorial()
    {
        if (!_hasStartedFirstDay) {
            ResetAndHideStartDayTutorial();
            const float delay = 0.2f;

            _playButtonIndicatorImage.gameObject.SetActive(true);
            _playButtonIndicatorImage.transform.DOScale(new Vector3(1.5f, 1.5f, 1f), 2f).SetDelay(delay + 0.4f).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.InOutElastic);
            _playButtonIndicatorImage.DOFade(0f, 2f).SetDelay(delay + 0.4f).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.OutSine);
        }
    }
    
    private void KillAnyStartDayTutorialAnimation()
    {
        _playButtonIndicatorImage.DOKill();
        // The scale tween targets the transform, not the Image, so it must be killed separately.
        _playButtonIndicatorImage.transform.DOKill();
    }
    
    private void ResetAndHideStartDayTutorial()
    {
        KillAnyStartDayTutorialAnimation();
        _playButtonIndicatorImage.SetAlpha( 1f);
        // Zero scale is the starting point of the looped scale tween, so each cycle grows from
        // nothing and returns to nothing.
        _playButtonIndicatorImage.transform.localScale = Vector3.zero;
        _playButtonIndicatorImage.gameObject.SetActive(false);
    }
    
    /// <summary>
    /// Unlike the intro texts, the duration here scales with _durationPerChar. For example, at 0.05
    /// seconds per character, 30 characters take 1.5 seconds and 60 characters hit the 2-second
    /// cap.
    /// </summary>
    private void AnimateDisplayPurpleEntranceTutorial(float delay = 0.6f)
    {
        _purpleEntranceText.GetComponent<Localize>().OnLocalize(true);
        int textLength = _purpleEntranceText.text.Length;
        float durationMax = 2f;

        _purpleEntranceText.gameObject.SetActive(true);
        _purpleEntranceText
            .DOMaxVisibleCharacters(textLength, Mathf.Min(textLength * _durationPerChar, durationMax))
            .SetDelay(delay);
        
        _purpleEntranceIndicatorImage.gameObject.SetActive(true);
        _purpleEntranceIndicatorImage
            .DOFade(1f, 0.4f)
            .SetEase(Ease.InSine)
            .SetDelay(delay);
    }
    
    private void KillAnyPurpleEntranceTutorialAnimation()
    {
        _purpleEntranceText.DOKill();
        _purpleEntranceIndicatorImage.DOKill();
    }
    
    private void ResetAndHidePurpleEntranceTutorial()
    {
        KillAnyPurpleEntranceTutorialAnimation();
        _purpleEntranceText.maxVisibleCharacters = 0;
        // Alpha goes back to 1 because this text is revealed through maxVisibleCharacters, not
        // through fading.
        _purpleEntranceText.alpha = 1f;
        _purpleEntranceText.gameObject.SetActive(false);
        _purpleEntranceIndicatorImage.SetAlpha( 0f);
        _purpleEntranceIndicatorImage.gameObject.SetActive(false);
    }
    
    public void OnEditingShop()
    {
        
    }

    /// <summary>
    /// Only the first purchase sets the flag and removes the intro. Every purchase asks for the
    /// start-day hint, which is skipped once the first day has started.
    /// </summary>
    public void OnBuyShop()
    {
        if (!_hasBoughtAShop)
        {
            _hasBoughtAShop = true;
            ResetAndHideIntroTutorial();
        }

        AnimateDisplayStartDayTutorial();
    }

    /// <summary>
    /// Only the first day start hides the play-button hint. Later starts change nothing.
    /// </summary>
    public void OnStartingDay()
    {
        if (!_hasStartedFirstDay)
        {
            _hasStartedFirstDay = true;
            ResetAndHideStartDayTutorial();
        }
    }

    public void OnAcceleratingDay(int daySpeed)
    {
        
    }

    public void OnEndingDay()
    {
        
    }

    /// <summary>
    /// Only the purple-entrance hint is hidden here. The intro and start-day elements keep their
    /// current state.
    /// </summary>
    public void OnEndingGame()
    {
        ResetAndHidePurpleEntranceTutorial();
    }
}
