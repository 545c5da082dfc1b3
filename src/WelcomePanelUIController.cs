/*
 * Shows the map title by fading a canvas group with DOTween. Every entry point first kills running
 * fades and hides the panel, so calls never overlap.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;

/// <summary>
/// Title of the map, faded in and out over the map on its first day.
/// </summary>
public class WelcomePanelUIController : MonoBehaviour
{
    [SerializeField] private TextMeshProUGUI _mapTitleTextField;
    [SerializeField] private CanvasGroup _canvasGroup;

    public void Setup(string mapTitle)
    {
        ResetAndHide();

        _mapTitleTextField.text = mapTitle;
    }

    public void AnimateDisplayWelcome(float delay = 0f, float duration = 1.8f)
    {
        ResetAndHide();

        gameObject.SetActive(true);
        // With the defaults, the title fades in over 0.4 s after the delay and holds for 1.8 s. It
        // then fades out from delay+2.2 s and is deactivated at delay+2.6 s.
        _canvasGroup.DOFade(1f, 0.4f).SetDelay(delay);
        _canvasGroup.DOFade(0f, 0.4f).SetDelay(delay + 0.4f + duration)
            .OnComplete(() => gameObject.SetActive(false));
    }

    private void KillAnyAnimation()
    {
        _canvasGroup.DOKill();
    }

    private void ResetAndHide()
    {
        KillAnyAnimation();

        _canvasGroup.alpha = 0f;

        gameObject.SetActive(false);
    }
}
