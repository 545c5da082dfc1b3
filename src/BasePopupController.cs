/*
 * Base popup that shows by fading alpha 0→1 and scaling 0.8→1 over 0.15 seconds, and hides in
 * reverse before deactivating. SetUpdate(true) runs the tweens on unscaled time.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class BasePopupController : MonoBehaviour
{
  protected CanvasGroup _canvasGroup;
  
  public virtual void Show()
  {
    gameObject.SetActive(true);
    // The CanvasGroup is fetched lazily, so one must sit on the same object.
    if (_canvasGroup == null)
    {
      _canvasGroup = GetComponent<CanvasGroup>();
    }
    // Killing earlier tweens lets Show interrupt a running Hide, whose OnComplete would otherwise
    // deactivate the object.
    _canvasGroup.DOKill();
    transform.DOKill();
    _canvasGroup.alpha = 0.0f;
    _canvasGroup.DOFade(1f, 0.15f).SetUpdate(true);
    transform.localScale = Vector3.one * 0.8f;
    transform.DOScale(1f, 0.15f).SetUpdate(true);
  }

  public virtual void Hide()
  {
    if (_canvasGroup == null)
    {
      _canvasGroup = GetComponent<CanvasGroup>();
    }
    _canvasGroup.DOKill();
    transform.DOKill();
    _canvasGroup.alpha = 1f;
    _canvasGroup.DOFade(0.0f, 0.15f).SetUpdate(true);
    transform.localScale = Vector3.one;
    transform.DOScale(0.8f, 0.15f).SetUpdate(true).OnComplete((() => gameObject.SetActive(false)));
  }
}
