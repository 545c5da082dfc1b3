/*
 * One influencer type's item in the influencer browser row. Initialize sets its background colour
 * from the settings and its icon from its type, SetManaged swaps the background colour,
 * SetSelected toggles the highlight, and the selection marker appears only under joystick or
 * keyboard control.
 */
using Rewired;
using UnityEngine;

public class InfluencerBrowserItemUIController : MonoBehaviour, IInGameBrowserItem, IInGameBrowserElementSelectable
{
    [SerializeField]
    private InfluencerTypeEnum _influencerType;

    /// <summary>
    /// Stays -1 unless it is set in the inspector.
    /// </summary>
    [SerializeField]
    private int _itemIndex = -1;

    /// <summary>
    /// The browser steps Left and Right by this value as an index into its item list, so it has to
    /// equal the item's position in that list.
    /// </summary>
    public int Index
    {
        get { return _itemIndex; }
    }

    public InGameElementTypeEnum ElementType
    {
        get { return InGameElementTypeEnum.Influencer; }
    }

    [SerializeField]
    private GameObject _selection;
    [SerializeField]
    private SpriteRenderer _influencerIcon;
    [SerializeField]
    private SpriteRenderer _bg;
    [SerializeField]
    private GameObject _selectionVisualizer;

    public void Initialize()
    {
        _bg.color = ScriptableObjectsManager.Settings.ShopBrowserItem_BGColor;
        _influencerIcon.sprite = ScriptableObjectsManager.SpriteLibrary.GetInfluencerIcon(_influencerType);
    }

    public void SetManaged(bool managed = true)
    {
        // Unmanaged goes back to the same background colour Initialize sets, so the two calls
        // leave the item looking alike.
        _bg.color = managed
            ? ScriptableObjectsManager.Settings.ShopBrowserItem_ManagedColor
            : ScriptableObjectsManager.Settings.ShopBrowserItem_BGColor;
    }

    public void SetSelected(bool selected = true)
    {
        _selection.SetActive(selected);
    }

    public void DisplaySelectionVisualizer(bool selected = true)
    {
        if (selected)
        {
            // With any other controller type, selecting leaves the marker as it was, while
            // deselecting always hides it.
            if (InputControlsHelper.GetControllerType() == ControllerType.Joystick || InputControlsHelper.GetControllerType() == ControllerType.Keyboard)
            {
                _selectionVisualizer.SetActive(true);
            }
        }
        else
        {
            _selectionVisualizer.SetActive(false);
        }
    }
}
