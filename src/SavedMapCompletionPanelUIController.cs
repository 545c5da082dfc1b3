/*
 * Shows a saved map's completion: the panel is activated, the coroutine waits for the frame to
 * end, and then the fraction drives the gauge material and its floored percentage fills the text.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class SavedMapCompletionPanelUIController : MonoBehaviour
{
    [SerializeField]
    private CustomMaterialImage _gaugeImage;

    [SerializeField]
    private TextMeshProUGUI _percentTextField;

    public IEnumerator DoShow(float percent)
    {
        gameObject.SetActive(true);

        yield return new WaitForEndOfFrame(); // Wait for a frame for UI to refresh size based on container

        _gaugeImage.CustomMaterial.SetFloat("_Percent", percent);
        // The value is floored rather than rounded, so 0.996 shows 99 and only a full 1.0 shows
        // 100.
        var targetPercentValue = Mathf.FloorToInt(percent * 100f);
        _percentTextField.text = targetPercentValue.ToString();
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }
}
