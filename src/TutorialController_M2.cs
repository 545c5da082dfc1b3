/*
 * Runs a timed tutorial overlay for the shop game and keeps the top HUD clear of screen notches.
 * At start, MoveIntoSafeArea shifts the HUD indicators and texts by the safe-area insets.
 * AnimateDisplayIntroTutorial schedules a chain of DOTween fades and typewriter reveals, each
 * offset by a running delay, and locks shop editing until the last intro text has faded. The first
 * shop purchase cancels the intro and starts a looping pulse on the play button, which stops when
 * the first day starts. The capacity text stays up until the game ends.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using DG.Tweening;
using I2.Loc;

public class TutorialController_M2 : MonoBehaviour, ITutorialController {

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
   private TextMeshPro _predecessorText;

   [SerializeField]
   private TextMeshPro _followThisRuleText;

   [SerializeField]
   private TextMeshPro _capacityMatchFlowText;

   [SerializeField]
   private float _durationPerChar = 0.05f;

   [SerializeField]
   private GameController _gc;

   /// <summary>
   /// Set only by the first OnBuyShop and never cleared; once true, later intro calls skip straight
   /// to the capacity text.
   /// </summary>
   private bool _hasBoughtAShop;
   public bool HasBoughtAShop {
      get {
         return _hasBoughtAShop;
      }
   }

   /// <summary>
   /// Starts true and is cleared when the intro plays; the only place that sets it back to true is
   /// the OnComplete of the last intro fade.
   /// </summary>
   private bool _allowShopEditing = true;
   public bool AllowShopEditing {
      get {
         return _allowShopEditing;
      }
   }


   /// <summary>
   /// Limits the play-button pulse to the time before the first day starts.
   /// </summary>
   private bool _hasStartedFirstDay;

   private void Start(){
      MoveIntoSafeArea();
   }

   /* SAFE AREA EVENTS */
   private bool _hasAlreadyMovedToSafeArea;

   /// <summary>
   /// Layout positions are recorded once, so repeated calls offset from them instead of adding
   /// insets on top of earlier shifts.
   /// </summary>
   private float _originalDaysLeftIndicatorPosX;
   private float _originalDaysLeftTextPosX;

   private float _originalAvailableMoneyIndicatorPosX;
   private float _originalAvailableMoneyTextPosX;

   private float _originalProfitTextPosX;

   public void MoveIntoSafeArea(){
      if (!_hasAlreadyMovedToSafeArea){
         _originalDaysLeftIndicatorPosX = _daysLeftIndicatorImage.gameObject.transform.position.x;
         _originalDaysLeftTextPosX = _daysLeftText.gameObject.transform.position.x;

         _originalAvailableMoneyIndicatorPosX = _availableMoneyIndicatorImage.gameObject.transform.position.x;
         _originalAvailableMoneyTextPosX = _availableMoneyText.gameObject.transform.position.x;

         _originalProfitTextPosX = _profitsText.gameObject.transform.position.x;

         _hasAlreadyMovedToSafeArea = true;
      }

      // The left inset is always applied, even when it is zero; the zero-duration tweens make each
      // move a jump rather than a glide.
      float left = Screen.safeArea.x;
      _daysLeftIndicatorImage.gameObject.transform.DOMoveX(_originalDaysLeftIndicatorPosX + left, 0f);
      _daysLeftText.gameObject.transform.DOMoveX(_originalDaysLeftTextPosX + left, 0f);

      // This value is zero or negative. For example, with width 2436 and safe xMax 2304, right =
      // -132, so the right-hand group moves 132 left.
      float right = Screen.safeArea.xMax - Screen.width;
      // Insets of 10 or less are ignored, which leaves the right-hand group at its layout
      // position.
      if (right < -10f){
         _availableMoneyIndicatorImage.gameObject.transform.DOMoveX(_originalAvailableMoneyIndicatorPosX + right, 0f);
         _availableMoneyText.gameObject.transform.DOMoveX(_originalAvailableMoneyTextPosX + right, 0f);

         _profitsText.gameObject.transform.DOMoveX(_originalProfitTextPosX + right, 0f);
      }
   }


   /* INTRO TUTORIAL EVENTS */
   private void ResetAnyTutorial(){
      ResetAndHideIntroTutorial();
      ResetAndHideCapacityMatchFlowTutorial();
      ResetAndHideStartDayTutorial();
   }

   private const float INTRO_FADE_IN_DURATION = 0.4f;
   private const float INTRO_FADE_OUT_DELAY = 1.8f;
   private const float INTRO_FADE_OUT_DURATION = 1f;
   /// <summary>
   /// The delay is in seconds before the first fade. Tracing with delay 0: the days group shows at
   /// 0, the money group at 1.2, the predecessor text at 3.6, the follow-rule text at 10.2, the
   /// capacity text at 15.0, editing unlocks at 15.4 and the arrows appear at 16.2.
   /// </summary>
   public void AnimateDisplayIntroTutorial(float delay){
      ResetAnyTutorial();

      if(!_hasBoughtAShop){
         _allowShopEditing = false;

         // Each HUD element fades in over 0.4 s, holds until 2.8 s after its start, then fades out
         // by 3.8 s.
         float additionalStayDelay = (INTRO_FADE_OUT_DELAY + INTRO_FADE_OUT_DURATION);
         
         _daysLeftText.gameObject.SetActive(true);
         _daysLeftText.DOFade(1f, INTRO_FADE_IN_DURATION).SetEase(Ease.InSine).SetDelay(delay);
         _daysLeftText.DOFade(0f, INTRO_FADE_OUT_DURATION).SetEase(Ease.OutSine).SetDelay(delay + additionalStayDelay);

         _daysLeftIndicatorImage.gameObject.SetActive(true);
         _daysLeftIndicatorImage.DOFade(1f, INTRO_FADE_IN_DURATION).SetEase(Ease.InSine).SetDelay(delay);
         _daysLeftIndicatorImage.DOFade(0f, INTRO_FADE_OUT_DURATION).SetEase(Ease.OutSine).SetDelay(delay + additionalStayDelay);

         // The money and profit group starts 1.2 s later, so it overlaps the fading days group.
         delay += (INTRO_FADE_OUT_DURATION + 0.2f);

         _availableMoneyText.gameObject.SetActive(true);
         _availableMoneyText.DOFade(1f, INTRO_FADE_IN_DURATION).SetEase(Ease.InSine).SetDelay(delay);
         _availableMoneyText.DOFade(0f, INTRO_FADE_OUT_DURATION).SetEase(Ease.OutSine).SetDelay(delay + additionalStayDelay);

         _profitsText.gameObject.SetActive(true);
         _profitsText.DOFade(1f, INTRO_FADE_IN_DURATION).SetEase(Ease.InSine).SetDelay(delay);
         _profitsText.DOFade(0f, INTRO_FADE_OUT_DURATION).SetEase(Ease.OutSine).SetDelay(delay + additionalStayDelay);

         _availableMoneyIndicatorImage.gameObject.SetActive(true);
         _availableMoneyIndicatorImage.DOFade(1f, INTRO_FADE_IN_DURATION).SetEase(Ease.InSine).SetDelay(delay);
         _availableMoneyIndicatorImage.DOFade(0f, INTRO_FADE_OUT_DURATION).SetEase(Ease.OutSine).SetDelay(delay + additionalStayDelay);


         // This adds another 2.4 s, so with delay 0 the predecessor text starts at 3.6, while the
         // money group is still fading.
         delay += (INTRO_FADE_OUT_DURATION + 0.2f) * 2;

         additionalStayDelay = 6f;

         // Localizing before reading Length makes the reveal count match the current language's
         // text.
         _predecessorText.GetComponent<Localize>().OnLocalize();
         int totalLen = _predecessorText.text.Length;
         float maxDuration = 4f;
         _predecessorText.gameObject.SetActive(true);
         // The reveal takes 0.05 s per character by default, capped at 4 s. A 60-character text
         // takes 3 s; a 100-character text is capped at 4 s. It counts up from the 0 set by the
         // reset.
         _predecessorText.DOMaxVisibleCharacters(totalLen, Mathf.Min(totalLen * _durationPerChar, maxDuration)).SetDelay(delay);

         _predecessorText.DOFade(0f, INTRO_FADE_OUT_DURATION).SetEase(Ease.OutSine).SetDelay(delay + additionalStayDelay);

         // The next text starts 6.6 s later, while the predecessor text is still in its 6 to 7 s
         // fade-out.
         delay += 6.6f;


         additionalStayDelay = 4.2f;

         _followThisRuleText.GetComponent<Localize>().OnLocalize();
         totalLen = _followThisRuleText.text.Length;
         maxDuration = 3f;
         _followThisRuleText.gameObject.SetActive(true);
         _followThisRuleText.DOMaxVisibleCharacters(totalLen, Mathf.Min(totalLen * _durationPerChar, maxDuration)).SetDelay(delay);

         // Editing unlocks only when this fade completes, 5.2 s after the text starts.
         _followThisRuleText.DOFade(0f, INTRO_FADE_OUT_DURATION).SetEase(Ease.OutSine).SetDelay(delay + additionalStayDelay).OnComplete(() => {
            _allowShopEditing = true;
         });

         // The arrows come 0.8 s after editing unlocks.
         _gc.DisplayShopPlaceHolderArrows(delay + 6f);

         // The capacity text begins during the follow-rule fade-out, 4.8 s after that text starts.
         AnimateDisplayCapacityMatchFlowTutorial(delay + 4.8f);
      } else {
         // When a shop has already been bought, only the capacity text is shown, after a fixed 3.6
         // s.
         AnimateDisplayCapacityMatchFlowTutorial(3.6f);
      }
   }

   private void KillAnyIntroTutorialAnimation(){
      _daysLeftText.DOKill();
      _daysLeftIndicatorImage.DOKill();

      _availableMoneyText.DOKill();
      _availableMoneyIndicatorImage.DOKill();

      _profitsText.DOKill();

      _predecessorText.DOKill();
      _followThisRuleText.DOKill();
   }

   /// <summary>
   /// Restores the start state the intro expects: HUD pieces hidden at alpha 0 so they can fade in,
   /// and typewriter texts at alpha 1 with no visible characters.
   /// </summary>
   private void ResetAndHideIntroTutorial(){
      KillAnyIntroTutorialAnimation();

      // Also hides the arrows that the intro schedules through the game controller.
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

      _predecessorText.maxVisibleCharacters = 0;
      _predecessorText.alpha = 1f;
      _predecessorText.gameObject.SetActive(false);

      _followThisRuleText.maxVisibleCharacters = 0;
      _followThisRuleText.alpha = 1f;
      _followThisRuleText.gameObject.SetActive(false);
   }

   private void AnimateDisplayStartDayTutorial(){
      if(!_hasStartedFirstDay){
         ResetAndHideStartDayTutorial();

         float delay = 0.2f;
         _playButtonIndicatorImage.gameObject.SetActive(true);
         // The reset leaves the scale at zero, so the image grows from zero to 1.5 and back,
         // looping forever. Alpha pulses between 1 and 0 in parallel. Both start after 0.6 s.
         _playButtonIndicatorImage.transform.DOScale(new Vector3(1.5f,1.5f,1f), 2f).SetEase(Ease.InOutElastic).SetLoops(-1,LoopType.Yoyo).SetDelay(delay + 0.4f);
         _playButtonIndicatorImage.DOFade(0f, 2f).SetEase(Ease.OutSine).SetLoops(-1,LoopType.Yoyo).SetDelay(delay + 0.4f);
      }
   }

   /// <summary>
   /// Fade tweens sit on the Image and scale tweens on its transform, so both targets must be
   /// killed.
   /// </summary>
   private void KillAnyStartDayTutorialAnimation(){
      _playButtonIndicatorImage.DOKill();
      _playButtonIndicatorImage.transform.DOKill();
   }

   /// <summary>
   /// A zero scale hides the image and is also the start point of the grow tween.
   /// </summary>
   private void ResetAndHideStartDayTutorial(){
      KillAnyStartDayTutorialAnimation();

      _playButtonIndicatorImage.SetAlpha(1f);
      _playButtonIndicatorImage.transform.localScale = Vector3.zero;
      _playButtonIndicatorImage.gameObject.SetActive(false);
   }

   /// <summary>
   /// Does not reset itself; the intro's ResetAnyTutorial has already cleared this text. Both
   /// callers pass an explicit delay.
   /// </summary>
   private void AnimateDisplayCapacityMatchFlowTutorial(float delay = 0.6f){
      // Always need to localize
      _capacityMatchFlowText.GetComponent<Localize>().OnLocalize();
      int totalLen = _capacityMatchFlowText.text.Length;
      float maxDuration = 3.2f;
      _capacityMatchFlowText.gameObject.SetActive(true);
      _capacityMatchFlowText.DOMaxVisibleCharacters(totalLen, Mathf.Min(totalLen * _durationPerChar, maxDuration)).SetDelay(delay);
   }

   private void KillAnyCapacityMatchFlowTutorialAnimation(){
      _capacityMatchFlowText.DOKill();
   }

   private void ResetAndHideCapacityMatchFlowTutorial(){
      KillAnyCapacityMatchFlowTutorialAnimation();

      _capacityMatchFlowText.maxVisibleCharacters = 0;
      _capacityMatchFlowText.alpha = 1f;
      _capacityMatchFlowText.gameObject.SetActive(false);
   }


   /* INGAME TUTORIAL EVENTS */
   public void OnEditingShop(){}

   /// <summary>
   /// The first purchase cancels the intro; the pulse restarts on every purchase until the first
   /// day starts.
   /// </summary>
   public void OnBuyShop(){
      if(!_hasBoughtAShop){
         _hasBoughtAShop = true;
         ResetAndHideIntroTutorial();
      }
      AnimateDisplayStartDayTutorial();
   }

   public void OnStartingDay(){
      if(!_hasStartedFirstDay){
         _hasStartedFirstDay = true;
         ResetAndHideStartDayTutorial();
      }
   }

   public void OnAcceleratingDay(int daySpeed){}
   public void OnEndingDay(){}

   /// <summary>
   /// The capacity text stays through all days and is hidden only here.
   /// </summary>
   public void OnEndingGame(){
      ResetAndHideCapacityMatchFlowTutorial();
   }

}
