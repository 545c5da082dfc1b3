/*
 * Compares a shop's current and upgraded stats in a detail popup. RefreshView writes capacity,
 * revenue per walker and dismiss time for both, and turns each pair into rate gauges. The walker
 * rate is capacity divided by dismiss time, and the revenue rate is that rate times revenue per
 * walker. Each rate is mapped through DataHelper and clamped to 0–1 to set a gauge's X scale.
 * Sorting order and a frequency sprite colour show which gauge of each pair is larger. Display,
 * Hide and DisplaySelectionVisualizer serve the in-game browser interfaces.
 */
using TMPro;
using UnityEngine;

public class ExchangeShopDetailPopupUIController : MonoBehaviour, IInGameBrowserDetailPopup, IInGameBrowserElementSelectable
{
    [SerializeField] private SpriteRenderer _shopIcon;
    [SerializeField] private SpriteRenderer _shopLevelIcon;
    
    [SerializeField] private SpriteRenderer _newShopIcon;
    
    // Capacity
    [SerializeField] private TextMeshPro _capacityTextField;    
    [SerializeField] private TextMeshPro _newCapacityTextField;
    
    // Revenue
    [SerializeField] private TextMeshPro _revenuePerWalkerTextField;
    [SerializeField] private TextMeshPro _newRevenuePerWalkerTextField;
    
    // Dismiss
    [SerializeField] private TextMeshPro _dismissTimeTextField; 
    [SerializeField] private TextMeshPro _newDismissTimeTextField;
    
    // Gauges
    [SerializeField] private SpriteRenderer _capacityGaugeSprite;
    [SerializeField] private SpriteRenderer _newCapacityGaugeSprite;
    [SerializeField] private SpriteRenderer _revenueGaugeSprite;
    [SerializeField] private SpriteRenderer _newRevenueGaugeSprite;
    
    [SerializeField] private SpriteRenderer _capacityFrequencySprite;
    
    [SerializeField] private SpriteRenderer _revenueFrequencySprite;
    
    [SerializeField] private GameObject _selectionVisualizer;

    public void RefreshView(
        Sprite icon, 
        Sprite levelIcon, 
        Sprite newIcon, 
        int capacity, 
        int newCapacity,
        int revenuePerWalker, 
        int newRevenuePerWalker, 
        float dismissTime, 
        float newDismissTime)
    {
        _shopIcon.sprite = icon;
        _shopLevelIcon.sprite = levelIcon;
        // Hides the level icon when none is given, so a null sprite never shows as an empty
        // renderer.
        _shopLevelIcon.enabled = levelIcon != null;
        _newShopIcon.sprite = newIcon;

        _capacityTextField.text = $"{capacity}";
        _newCapacityTextField.text = $"{newCapacity}";
        
        // Float division, because dismissTime is a float. For example, a capacity of 4 with a
        // dismiss time of 2 gives 2 walkers per second.
        var frequency = capacity / dismissTime;
        // The clamp keeps the X scale within 0 to 1 whatever the helper returns.
        var gauge = Mathf.Clamp(
            DataHelper.WalkerRateToPerSecGaugeValue(frequency), 
            0f, 
            1f);
        _capacityGaugeSprite.transform.localScale = new Vector3(gauge, 1f, 1f);
        var newFrequency = newCapacity / newDismissTime;
        gauge = Mathf.Clamp(
            DataHelper.WalkerRateToPerSecGaugeValue(newFrequency), 
            0f, 
            1f);
        _newCapacityGaugeSprite.transform.localScale = new Vector3(gauge, 1f, 1f);
        // When the new rate is higher, the current gauge is drawn on top (order 15), so the longer
        // new gauge shows beyond it, and the current frequency sprite turns dark grey. Otherwise
        // the new gauge is on top and the sprite is highlighted. Equal rates take the else branch.
        if (newFrequency > frequency)
        {
            _newCapacityGaugeSprite.sortingOrder = 14;
            _capacityGaugeSprite.sortingOrder = 15;
            _capacityFrequencySprite.color = ScriptableObjectsManager.Settings.DarkGrayColor;
        }
        else
        {
            _newCapacityGaugeSprite.sortingOrder = 15;
            _capacityGaugeSprite.sortingOrder = 14;
            _capacityFrequencySprite.color = ScriptableObjectsManager.Settings.HighlightColor;
        }
        
        _revenuePerWalkerTextField.text = $"{revenuePerWalker}";
        _newRevenuePerWalkerTextField.text = $"{newRevenuePerWalker}";
        // For example, 2 walkers per second at 5 per walker gives 10 per second.
        var revenueFrequency = frequency * revenuePerWalker;
        gauge = Mathf.Clamp(
            DataHelper.RevenueRateToPerSecGaugeValue(revenueFrequency),
            0f,
            1f);
        _revenueGaugeSprite.transform.localScale = new Vector3(gauge, 1f, 1f);
        var newRevenueFrequency = newFrequency * newRevenuePerWalker;
        gauge = Mathf.Clamp(
            DataHelper.RevenueRateToPerSecGaugeValue(newRevenueFrequency),
            0f,
            1f);
        _newRevenueGaugeSprite.transform.localScale = new Vector3(gauge, 1f, 1f);
        // Same layering and colouring rule as the capacity gauges, applied to revenue.
        if (newRevenueFrequency > revenueFrequency)
        {
            _newRevenueGaugeSprite.sortingOrder = 14;
            _revenueGaugeSprite.sortingOrder = 15;
            _revenueFrequencySprite.color = ScriptableObjectsManager.Settings.DarkGrayColor;
        }
        else
        {
            _newRevenueGaugeSprite.sortingOrder = 15;
            _revenueGaugeSprite.sortingOrder = 14;
            _revenueFrequencySprite.color = ScriptableObjectsManager.Settings.HighlightColor;
        }
        
        // Dismiss times are printed with default float formatting, without rounding.
        _dismissTimeTextField.text = $"{dismissTime}";
        _newDismissTimeTextField.text = $"{newDismissTime}";
    }
    
    public void Display()
    {
        transform.gameObject.SetActive(true);
    }
    
    public void Hide()
    {
        transform.gameObject.SetActive(false);
    }

    public void DisplaySelectionVisualizer(bool selected = true)
    {
        if (selected)
        {
            // Shown only for joystick or keyboard. For any other controller type, a select request
            // leaves the visualizer as it was, while a deselect always hides it.
            if (InputControlsHelper.GetControllerType() == Rewired.ControllerType.Joystick
                || InputControlsHelper.GetControllerType() == Rewired.ControllerType.Keyboard)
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
