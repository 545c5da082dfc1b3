/*
 * Represents one shop slot in the in-game browser. It shows the shop type's icon on a background
 * colour and, when the shop is managed, a level-based icon and badge. The type and index come from
 * serialized fields and are exposed read-only through the browser interfaces. Selection has two
 * visuals: a highlight toggled by SetSelected, and a visualizer that DisplaySelectionVisualizer
 * shows only for joystick or keyboard input.
 */
using Rewired;
using UnityEngine;

public class ShopBrowserItemUIController : MonoBehaviour, IInGameBrowserItem, IInGameBrowserElementSelectable
{
    [SerializeField]
    private ShopTypeEnum _shopType;

    [SerializeField]
    private int _itemIndex = -1;

    public ShopTypeEnum ShopType
    {
        get { return _shopType; }
    }

    public int Index
    {
        get { return _itemIndex; }
    }

    public InGameElementTypeEnum ElementType
    {
        get { return  InGameElementTypeEnum.Shop; }
    }

    [SerializeField]
    private GameObject _selection;
    [SerializeField]
    private SpriteRenderer _shopIcon;
    [SerializeField]
    private SpriteRenderer _shopLevelIcon;
    [SerializeField]
    private SpriteRenderer _bg;
    [SerializeField]
    private GameObject _selectionVisualizer;

    /// <summary>
    /// Sets the unmanaged look: the default background, the plain type icon and a hidden level
    /// badge.
    /// </summary>
    public void Initialize()
    {
        _bg.color = ScriptableObjectsManager.Settings.ShopBrowserItem_BGColor; 
        _shopIcon.sprite = ScriptableObjectsManager.SpriteLibrary.GetShopIcon(_shopType);
        _shopLevelIcon.enabled = false;
    }

    /// <summary>
    /// With its default arguments, the method marks the slot as managed at level 0. Passing false
    /// restores the same look that Initialize sets.
    /// </summary>
    public void SetManaged(bool managed = true, int shopLevel = 0)
    {
        if (managed)
        {
            _bg.color = ScriptableObjectsManager.Settings.ShopBrowserItem_ManagedColor;

            Sprite shopLevelIcon = null;
            // The library returns the main icon and, through the out parameter, a separate level
            // badge. A null badge hides the badge renderer.
            _shopIcon.sprite = ScriptableObjectsManager.SpriteLibrary.GetShopAndLevelIcon(_shopType, shopLevel, out shopLevelIcon);
            _shopLevelIcon.sprite = shopLevelIcon;
            _shopLevelIcon.enabled = shopLevelIcon != null;
        }
        else
        {
            _bg.color = ScriptableObjectsManager.Settings.ShopBrowserItem_BGColor;
            _shopIcon.sprite = ScriptableObjectsManager.SpriteLibrary.GetShopIcon(_shopType);
            _shopLevelIcon.enabled = false;
        }
    }

    public void SetSelected(bool selected = true)
    {
        if(selected)
        {
            _selection.SetActive(true);
        }
        else
        {
            _selection.SetActive(false);
        }
    }

    public void DisplaySelectionVisualizer(bool selected = true)
    {
        if (selected)
        {
            // With other controller types the visualizer is left as it was, while deselecting
            // always hides it.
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
