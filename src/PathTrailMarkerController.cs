/*
 * Controls one trail dot handed out by the pool. Setup places and tints it, fades it in, and after
 * the stay delay fades it out, then deactivates and frees itself.
 */
using DG.Tweening;
using UnityEngine;

public class PathTrailMarkerController : MonoBehaviour
{
  [SerializeField] private SpriteRenderer _spriteRenderer;

  private bool _isInUse;

  public void Setup(Vector2 position, Color color, float fadeInDuration, float fadeOutDuration, float stayDuration)
  {
    transform.localPosition = position;
    _spriteRenderer.SetColor(color);

    // Both fades start at once; the stay delay counts from Setup, not from the end of the fade-in.
    _spriteRenderer.DOFade(1f, fadeInDuration)
      .SetEase(Ease.InOutSine);

    _spriteRenderer.DOFade(0f, fadeOutDuration)
      .SetDelay(stayDuration)
      .OnComplete(() =>
      {
        gameObject.SetActive(false);
        _isInUse = false;
      });
  }

  public void StopUsingAndReset()
  {
    // Killing the tweens keeps a pending fade-out completion from later freeing a marker that has
    // already been reused.
    _spriteRenderer.DOKill();
    _spriteRenderer.SetAlpha(0f);
    gameObject.SetActive(false);
    _isInUse = false;
  }

  public bool IsInUse => _isInUse;

  public void SetInUse(bool isInUse = true)
  {
    gameObject.SetActive(isInUse);
    _isInUse = isInUse;
  }
}
