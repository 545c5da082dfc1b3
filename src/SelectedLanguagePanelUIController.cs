/*
 * Fades the language panel by an approximation value: at 0.32 or below it is opaque, and above
 * that alpha falls linearly to zero at 0.5, so 0.41 gives 0.5.
 */
using TMPro;
using UnityEngine;

public class SelectedLanguagePanelUIController : MonoBehaviour
{
    [SerializeField]
    private CanvasGroup _canvasGroup;

    public void UpdateValues()
    {
        gameObject.SetActive(true);
    }

    public void SetAlpha(float alpha)
    {
        _canvasGroup.alpha = alpha;
    }

    public void UpdateOpacity(float approximation)
    {
        var opacity = 1.0f;
        if (approximation > 0.32f)
        {
            opacity = Mathf.InverseLerp(0.5f, 0.32f, approximation);
        }
        SetAlpha(opacity);
    }
}
