/*
 * Fills an upgrade detail popup comparing a shop's current level with the next, or showing only
 * the current level when no upgrade is left. Texts show capacity, revenue per walker and dismiss
 * time, and four gauges are scaled along x from rates computed from those values. It also
 * implements the browser popup interface, showing a selection highlight only for joystick or
 * keyboard input.
 */
using UnityEngine;
using TMPro;
using Rewired;

public class UpgradeShopDetailPopupUIController : MonoBehaviour, IInGameBrowserDetailPopup
{
    [SerializeField] SpriteRenderer _shopIcon;
	[SerializeField] SpriteRenderer _shopLevelIcon;
	[SerializeField] SpriteRenderer _shopArrowIcon;
	[SerializeField] SpriteRenderer _upgradedShopIcon;
	[SerializeField] SpriteRenderer _upgradedShopLevelIcon;

	[SerializeField] TextMeshPro _capacityTextField;
    [SerializeField] TextMeshPro _upgradedCapacityTextField;
    [SerializeField] TextMeshPro _revenuePerWalkerTextField;
    [SerializeField] TextMeshPro _upgradedRevenuePerWalkerTextField;
    [SerializeField] TextMeshPro _dismissTimeTextField;

    [SerializeField] SpriteRenderer _capacityGaugeSprite;
    [SerializeField] SpriteRenderer _upgradedCapacityGaugeSprite;
    [SerializeField] SpriteRenderer _revenueGaugeSprite;
    [SerializeField] SpriteRenderer _upgradedRevenueGaugeSprite;

    [SerializeField] GameObject _selectionVisualizer;

	public void RefreshView(Sprite icon, Sprite levelIcon, Sprite upgradedIcon, Sprite upgradedLevelIcon, int capacity, int upgradedCapacity, int revenuePerWalker, int upgradedRevenuePerWalker, float dismissTime)
    {
		_shopIcon.enabled = true;
		_shopIcon.sprite = icon;
		_upgradedShopIcon.sprite = upgradedIcon;
		_shopArrowIcon.enabled = true;

		_shopLevelIcon.sprite = levelIcon;
        // The current level icon is hidden when no icon is given.
        _shopLevelIcon.enabled = levelIcon != null;
		_upgradedShopLevelIcon.sprite = upgradedLevelIcon;

		_capacityTextField.text = capacity.ToString();
        _upgradedCapacityTextField.text = upgradedCapacity.ToString();
		// Both capacities are divided by the current dismiss time to get walkers per second.
		// Example: capacity 4 and dismiss time 2 give 2 per second; DataHelper converts that to a
		// gauge value, clamped to 0–1 before it becomes the x scale.
		float valuePerSec = capacity / dismissTime;
		float barValue = Mathf.Clamp(DataHelper.WalkerRateToPerSecGaugeValue(valuePerSec), 0f, 1f);
		_capacityGaugeSprite.transform.localScale = new Vector3(barValue, 1f, 1f);
        float upgradedValuePerSec = upgradedCapacity / dismissTime;
		barValue = Mathf.Clamp(DataHelper.WalkerRateToPerSecGaugeValue(upgradedValuePerSec), 0f, 1f);
		_upgradedCapacityGaugeSprite.transform.localScale = new Vector3(barValue, 1f, 1f);

		_revenuePerWalkerTextField.text = revenuePerWalker.ToString();
        _upgradedRevenuePerWalkerTextField.text = upgradedRevenuePerWalker.ToString();
		// The revenue gauge uses walkers per second times revenue per walker, so 2 per second at 5
		// each gives a rate of 10.
		barValue = Mathf.Clamp(DataHelper.RevenueRateToPerSecGaugeValue(valuePerSec * revenuePerWalker), 0f, 1f);
		_revenueGaugeSprite.transform.localScale = new Vector3(barValue, 1f, 1f);
		barValue = Mathf.Clamp(DataHelper.RevenueRateToPerSecGaugeValue(upgradedValuePerSec * upgradedRevenuePerWalker), 0f, 1f);
		_upgradedRevenueGaugeSprite.transform.localScale = new Vector3(barValue, 1f, 1f);

		_dismissTimeTextField.text = dismissTime.ToString();
	}

	/// <summary>
	/// At the last level the current-side icon, level icon and arrow are hidden, the current stats
	/// are written in the upgraded-side texts and icons, and the left texts show "-".
	/// </summary>
	public void RefreshViewAtMax(Sprite icon, Sprite levelIcon, int capacity, int revenuePerWalker, float dismissTime)
    {
		_shopIcon.enabled = false;
		_upgradedShopIcon.sprite = icon;
		_shopArrowIcon.enabled = false;
		_shopLevelIcon.enabled = false;
		_upgradedShopLevelIcon.sprite = levelIcon;

		_capacityTextField.text = "-";
        _upgradedCapacityTextField.text = capacity.ToString();
		// The upgraded-side gauges are set to zero width.
		_upgradedCapacityGaugeSprite.transform.localScale = new Vector3(0f, 1f, 1f);

		float valuePerSec = capacity / dismissTime;
		// The current rate fills the left-side gauges, computed as in RefreshView.
		float barValue = Mathf.Clamp(DataHelper.WalkerRateToPerSecGaugeValue(valuePerSec), 0f, 1f);
		_capacityGaugeSprite.transform.localScale = new Vector3(barValue, 1f, 1f);
        
        _revenuePerWalkerTextField.text = "-";
        _upgradedRevenuePerWalkerTextField.text = revenuePerWalker.ToString();
		_upgradedRevenueGaugeSprite.transform.localScale = new Vector3(0f, 1f, 1f);

		barValue = Mathf.Clamp(DataHelper.RevenueRateToPerSecGaugeValue(valuePerSec * revenuePerWalker), 0f, 1f);
		_revenueGaugeSprite.transform.localScale = new Vector3(barValue, 1f, 1f);
		
		_dismissTimeTextField.text = dismissTime.ToString();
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
            // The highlight appears only for joystick or keyboard controllers; any other
            // controller leaves it unchanged, while deselecting always hides it.
            if (InputControlsHelper.GetControllerType() == ControllerType.Joystick
                || InputControlsHelper.GetControllerType() == ControllerType.Keyboard)
            {
                _selectionVisualizer.SetActive(true);
            }
        }
        else _selectionVisualizer.SetActive(false);
    }
}
