/*
 * Shows a short-lived emotion icon on a sprite renderer using DOTween. The icon pops up with a
 * bounce, holds, then shrinks to zero. Showing or hiding first kills any tweens on the same
 * transform, so new animations do not overlap old ones.
 */
using DG.Tweening;
using UnityEngine;

public class EmotionController : MonoBehaviour
{
    public enum EmotionEnum
    {
        None,
        Crowded,
        Visited,
    }

    [SerializeField]
    private SpriteRenderer _spriteRenderer;

    public void AnimateDisplayEmotion(EmotionEnum emotion, float duration = 1.6f)
    {
        KillAnyAnimationAndReset();

        switch (emotion)
        {
            case EmotionEnum.None:
                _spriteRenderer.sprite = null;
                break;
            case EmotionEnum.Crowded:
                _spriteRenderer.sprite = ScriptableObjectsManager.SpriteLibrary.Emotion_Full_Crowded;
                break;
            case EmotionEnum.Visited:
                _spriteRenderer.sprite = ScriptableObjectsManager.SpriteLibrary.Emotion_Full_Visited;
                break;
        }

        // Both tweens start at once, but the shrink waits duration seconds from this call. With
        // the default 1.6, the pop ends at 0.4 s, the icon holds until 1.6 s and is gone at 2.0 s.
        _spriteRenderer.transform
            .DOScale(1f, 0.4f)
            .SetEase(Ease.OutBounce);
        _spriteRenderer.transform
            .DOScale(0f, 0.4f)
            .SetEase(Ease.InQuad)
            .SetDelay(duration);
    }

    public void AnimateHideEmotion(float duration = 0.2f)
    {
        _spriteRenderer.transform
            .DOKill();
        _spriteRenderer.transform
            .DOScale(0f, duration);
    }

    public void KillAnyAnimationAndReset()
    {
        _spriteRenderer.transform
            .DOKill();
        _spriteRenderer.sprite = null;
        _spriteRenderer.transform.localScale = Vector3.zero;
    }
}
