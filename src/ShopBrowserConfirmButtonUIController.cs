/*
 * Shows or hides the confirm and cancel icon pair, and shakes both icons to signal that an answer
 * is awaited. Their local positions are captured in Start and restored before each shake.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;

public class ShopBrowserConfirmButtonUIController : MonoBehaviour
{
    [SerializeField]
    private SpriteRenderer _confirmSpriteRenderer;

    [SerializeField]
    private SpriteRenderer _cancelSpriteRenderer;

    private Vector3 _cancelInitialPosition;
    private Vector3 _confirmInitialPosition;

    void Start()
    {
        _cancelInitialPosition = _cancelSpriteRenderer.transform.localPosition;
        _confirmInitialPosition = _confirmSpriteRenderer.transform.localPosition;
    }

    public void Display(string buttonText)
    {
        transform.gameObject.SetActive(true);
    }
    public void Hide()
    {
        transform.gameObject.SetActive(false);
    }

    public void NotifyWaitingForAnswer()
    {
        // Killing running tweens and resetting the position first stops repeated calls from
        // stacking shakes or leaving the icon off its rest spot.
        _confirmSpriteRenderer.transform.DOKill();
        _confirmSpriteRenderer.transform.localPosition = _confirmInitialPosition;
        // The shake lasts 0.2 s at strength 0.2, with 30 vibrations and no randomness, and fades
        // out toward the end.
        _confirmSpriteRenderer.transform.DOShakePosition(0.2f, 0.2f, 30, 0f, false, true);

        _cancelSpriteRenderer.transform.DOKill();
        _cancelSpriteRenderer.transform.localPosition = _cancelInitialPosition;
        _cancelSpriteRenderer.transform.DOShakePosition(0.2f, 0.2f, 30, 0f, false, true);
    }
}
