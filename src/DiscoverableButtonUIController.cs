/*
 * Marks a button as discovered: SetDiscovered switches the Button's interactable state and the
 * discovered image together, and SetSelected tints that image with the highlight colour or black.
 */
using UnityEngine;
using UnityEngine.UI;

public class DiscoverableButtonUIController : MonoBehaviour
{
    [SerializeField] private Image _discoveredImage;

    public bool IsDiscovered { get; private set; }

    public void SetDiscovered(bool discovered = true)
    {
        var b = gameObject.GetComponent<Button>();
        b.interactable = discovered;
        IsDiscovered = discovered;
        
        _discoveredImage.gameObject.SetActive(IsDiscovered);
    }

    public void SetSelected(bool isSelected = true)
    {
        _discoveredImage.color = isSelected ? ScriptableObjectsManager.Settings.HighlightColor : Color.black;
    }
}
