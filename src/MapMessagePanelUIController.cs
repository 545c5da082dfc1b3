/*
 * Reveals a message character by character and then fades it out, with tweens on unscaled time so
 * they run while paused. AnimateDisplayMessage first calls ResetAndHide, which kills the running
 * tweens and restores the character count and alpha, so a new message cleanly replaces the
 * previous one.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;

public class MapMessagePanelUIController : MonoBehaviour
{
    [SerializeField] private TextMeshProUGUI _messageTextField;

    public void AnimateDisplayMessage(string text, float durationPerChar = 0.01f, float delay = 0f, float duration = 2.4f)
    {
        ResetAndHide();

        _messageTextField.text = text;
        int nbCharToShow = _messageTextField.text.Length;

        // The reveal is capped to end 1 s before the fade starts at delay + duration. Example: 200
        // chars × 0.01 = 2 s, capped at 1.4 s for duration 2.4.
        float durationFadeOut = duration - 1f;

        gameObject.SetActive(true);
        _messageTextField.DOMaxVisibleCharacters(nbCharToShow, Mathf.Min(nbCharToShow * durationPerChar, durationFadeOut)).SetUpdate(UpdateType.Normal, isIndependentUpdate: true).SetDelay(delay);
        _messageTextField.DOFade(0f, 1f).SetEase(Ease.OutSine).SetUpdate(UpdateType.Normal, isIndependentUpdate: true).SetDelay(delay + duration);

    }

    private void KillAnyAnimation()
    {
        _messageTextField.DOKill();
    }

    public void ResetAndHide()
    {
        KillAnyAnimation();

        _messageTextField.maxVisibleCharacters = 0;
        _messageTextField.alpha = 1f;

        gameObject.SetActive(false);
    }

}
