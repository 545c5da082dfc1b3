/*
 * Shows the player's current money and total money, formatted by DataHelper.FormatMoney, and plays
 * short DOTween feedback on the current-money text. Setup writes both values unconditionally and
 * sets whether the total is visible; AnimateDisplayCurrentTotalMoney fades it in later, and the
 * Update methods rewrite text only when a value has changed. The not-enough-money pulse and the
 * awaiting-action panel share KillAndResetAnyAnimation, which cancels tweens and restores scale
 * and white colour before anything new starts.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MoneyPanelUIController : MonoBehaviour
{
  [SerializeField]
  TextMeshProUGUI _currentMoneyTextField = default;
  [SerializeField]
  TextMeshProUGUI _currentTotalMoneyTextField = default;
  [SerializeField]
  AwaitingActionUIPanelController _awaitingActionController = default;

  /// <summary>
  /// These hold the last values written to the text fields; the Update methods compare against them
  /// to skip redundant text assignments.
  /// </summary>
  long _lastCurrentMoney;
  long _lastCurrentTotalMoney;

  public void Setup(long currentMoney, long currentTotalMoney, bool displayCurrentTotalMoney = true)
  {
    _lastCurrentMoney = currentMoney;
    _currentMoneyTextField.text = DataHelper.FormatMoney(_lastCurrentMoney);

    _lastCurrentTotalMoney = currentTotalMoney;
    _currentTotalMoneyTextField.text = DataHelper.FormatMoney(_lastCurrentTotalMoney);

    // Kills any running fade first so it cannot override the alpha set here. Passing false hides
    // the total until AnimateDisplayCurrentTotalMoney is called.
    _currentTotalMoneyTextField.DOKill();
    _currentTotalMoneyTextField.alpha = (displayCurrentTotalMoney == true) ? 1f : 0f;
  }
  public void AnimateDisplayCurrentTotalMoney(float delay = 0f, float duration = .2f)
  {
    _currentTotalMoneyTextField.DOKill();
    _currentTotalMoneyTextField.DOFade(1f, duration)
      .SetDelay(delay);
  }

  public void UpdateTotalMoney(long currentMoney, long currentTotalMoney)
  {
    UpdateCurrentMoney(currentMoney);

    if (currentTotalMoney != _lastCurrentTotalMoney)
    {
      _lastCurrentTotalMoney = currentTotalMoney;
      _currentTotalMoneyTextField.text = DataHelper.FormatMoney(_lastCurrentTotalMoney);
    }
  }

  public void UpdateCurrentMoney(long currentMoney)
  {
    if (currentMoney != _lastCurrentMoney)
    {
      _lastCurrentMoney = currentMoney;
      _currentMoneyTextField.text = DataHelper.FormatMoney(_lastCurrentMoney);
    }
  }

  public void NotifyNotEnoughMoney()
  {
    KillAndResetAnyAnimation();

    // A 0.5 s punch with 2 vibrations, plus a 0.3 s colour tween looped 4 times as a yoyo: grey
    // and back twice over 1.2 s, ending white.
    _currentMoneyTextField.gameObject.transform.DOPunchScale(new Vector3(1f, 1f, 0f), .5f, 2, 1f);
    _currentMoneyTextField.DOColor(Color.grey, .3f)
      .SetLoops(4, LoopType.Yoyo);
  }

  public void NotifyAwaitingAction(IAwaitingAction awaitingAction)
  {
    KillAndResetAnyAnimation();

    _awaitingActionController.Display(awaitingAction);
  }

  public void HideAwaitingAction()
  {
    KillAndResetAnyAnimation();

    _awaitingActionController.Hide();
  }

  void KillAndResetAnyAnimation()
  {
    _currentMoneyTextField.gameObject.transform.DOKill();
    _currentMoneyTextField.DOKill();

    _currentMoneyTextField.gameObject.transform.localScale = Vector3.one;
    // Restores scale one and white, the values the punch and colour tweens start from.
    _currentMoneyTextField.color = Color.white;
  }
}
