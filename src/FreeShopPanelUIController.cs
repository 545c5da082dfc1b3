/*
 * Shows the number of free shops in a badge that pops in with a bounce and shrinks away when the
 * count reaches zero. Setup fills in the count, delays and lengthens the pop-in when the tutorial
 * is shown, and marks the panel as set up, which switches ShouldDisplayFreeShopTutorial off.
 * ResetAndHide snaps the scale to zero and deactivates the object, whereas the hide animation only
 * shrinks it and leaves it active.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;

public class FreeShopPanelUIController : MonoBehaviour
{
    [SerializeField] private TextMeshProUGUI _currentNbFreeShopTextField;
    [SerializeField] private bool _isTutorial;

    private bool _hasBeenSetup;
    
    /// <summary>
    /// True only on a tutorial-flagged panel before its first Setup.
    /// </summary>
    public bool ShouldDisplayFreeShopTutorial => _isTutorial && !_hasBeenSetup;

    public void Setup(int nbFreeShop, bool displayTutorial)
    {
        _currentNbFreeShopTextField.text = $"{nbFreeShop}";
        if (nbFreeShop > 0)
        {
            // With the tutorial, the pop-in starts after 5.8 s and lasts 1 s; otherwise it starts
            // at once and lasts 0.4 s.
            var delay = displayTutorial ? 5.8f : 0;
            var duration = displayTutorial ? 1f : 0.4f;
            AnimateDisplayCurrentNbFreeShop(delay, duration);
        }
        else
        {
            ResetAndHide();
        }
        _hasBeenSetup = true;
    }

    public void UpdateCurrentNbFreeShop(int nbFreeShop)
    {
        // Zero or below shrinks the badge without updating the text, so it keeps showing the last
        // positive count.
        if (nbFreeShop > 0)
        {
            _currentNbFreeShopTextField.text = $"{nbFreeShop}";
        }
        else
        {
            AnimateHideCurrentNbFreeShop();
        }
    }
    
    private void AnimateDisplayCurrentNbFreeShop(float delay = 0f, float duration = 0.4f)
    {
        // Resetting first makes the pop-in start from zero scale, with any earlier tween killed.
        ResetAndHide();
        gameObject.SetActive(true);
        transform.DOScale(Vector3.one, duration).SetDelay(delay).SetEase(Ease.OutBounce);
    }
    
    private void AnimateHideCurrentNbFreeShop(float delay = 0f, float duration = 0.2f)
    {
        KillAnyAnimation();
        transform.DOScale(Vector3.zero, duration).SetDelay(delay).SetEase(Ease.OutBounce);
    }
    
    private void KillAnyAnimation()
    {
        transform.DOKill();
    }
    
    private void ResetAndHide()
    {
        KillAnyAnimation();

        transform.localScale = Vector3.zero;
            
        gameObject.SetActive(false);
    }
}
