/*
 * Shows a shop's stats in a browser detail popup. RefreshView writes the icon, capacity, revenue
 * per walker and dismiss time, and derives two gauges from 0 to 1 that scale their sprites
 * horizontally. Display and Hide only toggle the object.
 */
using Rewired;
using TMPro;
using UnityEngine;

public class BuyShopDetailPopupUIController : MonoBehaviour, IInGameBrowserDetailPopup, IInGameBrowserElementSelectable
{
	[SerializeField]
	private SpriteRenderer _shopIcon;

	[SerializeField]
	private TextMeshPro _capacityTextField;

	[SerializeField]
	private TextMeshPro _revenuePerWalkerTextField;

	[SerializeField]
	private TextMeshPro _dismissTimeTextField;

	[SerializeField]
	private SpriteRenderer _capacityGaugeSprite;

	[SerializeField]
	private SpriteRenderer _revenueGaugeSprite;

	[SerializeField]
	private GameObject _selectionVisualizer;

	public void RefreshView(Sprite icon, int capacity, int revenuePerWalker, float dismissTime)
	{
		this._shopIcon.sprite = icon;
		this._capacityTextField.text = capacity.ToString();
		// This is walkers served per second; capacity is converted to float, so 4 over a dismiss
		// time of 2 gives 2.
		float walkerRate = capacity / dismissTime;
		// Gauges stretch along x only, and the clamp keeps them within their full width whatever
		// the helper returns.
		float x = Mathf.Clamp(DataHelper.WalkerRateToPerSecGaugeValue(walkerRate), 0f, 1f);
		this._capacityGaugeSprite.transform.localScale = new Vector3(x, 1f, 1f);
		this._revenuePerWalkerTextField.text = revenuePerWalker.ToString();
		// Revenue per second is the walker rate times revenue per walker, e.g. 2 × 10 = 20, before
		// it is mapped to the gauge.
		x = Mathf.Clamp(DataHelper.RevenueRateToPerSecGaugeValue(walkerRate * revenuePerWalker), 0f, 1f);
		this._revenueGaugeSprite.transform.localScale = new Vector3(x, 1f, 1f);
		this._dismissTimeTextField.text = dismissTime.ToString();
	}

	public void Display()
	{
		base.transform.gameObject.SetActive(value: true);
	}

	public void Hide()
	{
		base.transform.gameObject.SetActive(value: false);
	}

	public void DisplaySelectionVisualizer(bool selected = true)
	{
		if (selected)
		{
			if (InputControlsHelper.GetControllerType() == ControllerType.Joystick || InputControlsHelper.GetControllerType() == ControllerType.Keyboard)
			{
				this._selectionVisualizer.SetActive(value: true);
			}
		}
		else
		{
			this._selectionVisualizer.SetActive(value: false);
		}
	}
}
