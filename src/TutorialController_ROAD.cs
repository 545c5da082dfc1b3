/*
 * Plays a text-only intro of three typewriter texts plus a footnote fade, each scheduled from a
 * running delay; it makes no safe-area adjustment. Shop editing is locked during the intro and
 * unlocked when the first text's fade completes. Buying a shop only records a flag, which makes
 * later intro calls do nothing.
 */
using UnityEngine;
using TMPro;
using DG.Tweening;
using I2.Loc;

public class TutorialController_ROAD : MonoBehaviour, ITutorialController {

   [SerializeField]
   private TextMeshPro _dupesBuyAnythingText;

   [SerializeField]
   private TextMeshProUGUI _dupesBuyAnythingFootnoteText;

   [SerializeField]
   private TextMeshPro _howeverText;

   [SerializeField]
   private TextMeshPro _keepThingsVariedText;

   [SerializeField]
   private float _durationPerChar = 0.05f;


   private bool _hasBoughtAShop;
   public bool HasBoughtAShop {
      get {
         return _hasBoughtAShop;
      }
   }

   /// <summary>
   /// Cleared when the intro plays and set back to true only by the first text's fade-out
   /// OnComplete.
   /// </summary>
   private bool _allowShopEditing = true;
   public bool AllowShopEditing {
      get {
         return _allowShopEditing;
      }
   }

   private void Start(){
      MoveIntoSafeArea();
   }

   public void MoveIntoSafeArea(){}

   /* INTRO TUTORIAL EVENTS */
   private void ResetAnyTutorial(){
      ResetAndHideIntroTutorial();
   }

   /// <summary>
   /// Tracing with delay 0: the first text reveals at 2.4 and editing unlocks at 12.4. The
   /// "however" text starts at 12.0 and the last text at 14.8, fading out by 23.8.
   /// </summary>
   public void AnimateDisplayIntroTutorial(float delay){
      ResetAnyTutorial();

      if(!_hasBoughtAShop){
         _allowShopEditing = false;

         float additionalStayDelay = 2.8f;

         delay += 2.4f;


         additionalStayDelay = 9f;

         _dupesBuyAnythingText.GetComponent<Localize>().OnLocalize();
         int totalLen = _dupesBuyAnythingText.text.Length;
         float maxDuration = 2.4f;
         _dupesBuyAnythingText.gameObject.SetActive(true);
         // The reveal takes 0.05 s per character by default, capped at 2.4 s; a 30-character text
         // takes 1.5 s.
         _dupesBuyAnythingText.DOMaxVisibleCharacters(totalLen, Mathf.Min(totalLen * _durationPerChar, maxDuration)).SetDelay(delay);

         // Editing unlocks here, before the two later texts have played.
         _dupesBuyAnythingText.DOFade(0f, 1f).SetEase(Ease.OutSine).SetDelay(delay + additionalStayDelay).OnComplete(() => {
            _allowShopEditing = true;
         });

         _dupesBuyAnythingFootnoteText.gameObject.SetActive(true);
         // The footnote fades in 3 s after the main text starts and only reaches alpha 0.8.
         _dupesBuyAnythingFootnoteText.DOFade(0.8f, 0.8f).SetEase(Ease.InSine).SetDelay(delay + 3f);
         _dupesBuyAnythingFootnoteText.DOFade(0f, 1f).SetEase(Ease.OutSine).SetDelay(delay + additionalStayDelay + 0.4f);


         // The next text starts 0.2 s after the first text's fade ends at 10 s.
         delay += 9 + 0.6f;


         additionalStayDelay = 2.2f;

         _howeverText.GetComponent<Localize>().OnLocalize();
         totalLen = _howeverText.text.Length;
         maxDuration = 1.2f;
         _howeverText.gameObject.SetActive(true);
         _howeverText.DOMaxVisibleCharacters(totalLen, Mathf.Min(totalLen * _durationPerChar, maxDuration)).SetDelay(delay);

         _howeverText.DOFade(0f, 1f).SetEase(Ease.OutSine).SetDelay(delay + additionalStayDelay);


         // The last text starts 2.8 s later, while the "however" fade-out (2.2 to 3.2 s) is still
         // running.
         delay += 2.8f;


         additionalStayDelay = 8f;

         _keepThingsVariedText.GetComponent<Localize>().OnLocalize();
         totalLen = _keepThingsVariedText.text.Length;
         maxDuration = 1.4f;
         _keepThingsVariedText.gameObject.SetActive(true);
         _keepThingsVariedText.DOMaxVisibleCharacters(totalLen, Mathf.Min(totalLen * _durationPerChar, maxDuration)).SetDelay(delay);

         _keepThingsVariedText.DOFade(0f, 1f).SetEase(Ease.OutSine).SetDelay(delay + additionalStayDelay);
      }
   }

   private void KillAnyIntroTutorialAnimation(){
      _dupesBuyAnythingText.DOKill();
      _dupesBuyAnythingFootnoteText.DOKill();
      _howeverText.DOKill();
      _keepThingsVariedText.DOKill();
   }

   private void ResetAndHideIntroTutorial(){
      KillAnyIntroTutorialAnimation();

      _dupesBuyAnythingText.maxVisibleCharacters = 0;
      _dupesBuyAnythingText.alpha = 1f;
      _dupesBuyAnythingText.gameObject.SetActive(false);

      // The footnote is reset to alpha 0, unlike the typewriter texts, because it fades in.
      _dupesBuyAnythingFootnoteText.alpha = 0f;
      _dupesBuyAnythingFootnoteText.gameObject.SetActive(false);

      _howeverText.maxVisibleCharacters = 0;
      _howeverText.alpha = 1f;
      _howeverText.gameObject.SetActive(false);

      _keepThingsVariedText.maxVisibleCharacters = 0;
      _keepThingsVariedText.alpha = 1f;
      _keepThingsVariedText.gameObject.SetActive(false);
   }


   /* INGAME TUTORIAL EVENTS */
   public void OnEditingShop(){}

   /// <summary>
   /// Only records the purchase; any intro already running keeps playing.
   /// </summary>
   public void OnBuyShop(){
      if(!_hasBoughtAShop){
         _hasBoughtAShop = true;
      }
   }

   public void OnStartingDay(){}
   public void OnAcceleratingDay(int daySpeed){}
   public void OnEndingDay(){}
   public void OnEndingGame(){}

}
