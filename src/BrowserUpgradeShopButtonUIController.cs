/*
 * Drives one upgrade-shop action button in the in-game browser. Display shows it either priced or
 * greyed as "max", Hide deactivates it, and React flashes the label grey on a refused action.
 * Display, Hide and any flash first kill the label's tweens and restore white, so no state keeps a
 * half-finished flash.
 */
using DG.Tweening;
using Rewired;
using TMPro;
using UnityEngine;

public class BrowserUpgradeShopButtonUIController : MonoBehaviour, IInGameBrowserActionButton, IInGameBrowserElementSelectable
{
	[SerializeField]
	private TextMeshPro _textField;

	[SerializeField]
	private TextMeshPro _maxTextField;

	[SerializeField]
	private SpriteRenderer _mainSprite;

	[SerializeField]
	private SpriteRenderer _confirmSprite;

	[SerializeField]
	private GameObject _selectionVisualizer;

	public InGameBrowserActionTypeEnum ActionType => InGameBrowserActionTypeEnum.UpgradeShop;

	public void Display(string buttonText, bool isMax = false)
	{
		this.KillAndResetAnyAnimation();
		// When isMax is true, buttonText is ignored: the normal label is hidden, the main sprite
		// is greyed and the confirm sprite is removed.
		if (isMax)
		{
			this._maxTextField.gameObject.SetActive(value: true);
			this._textField.gameObject.SetActive(value: false);
			this._mainSprite.color = Color.grey;
			this._confirmSprite.gameObject.SetActive(value: false);
		}
		else
		{
			this._textField.text = buttonText;
			this._textField.gameObject.SetActive(value: true);
			this._maxTextField.gameObject.SetActive(value: false);
			this._mainSprite.color = Color.white;
			this._confirmSprite.gameObject.SetActive(value: true);
		}
		base.transform.gameObject.SetActive(value: true);
	}

	public void Hide()
	{
		this.KillAndResetAnyAnimation();
		base.transform.gameObject.SetActive(value: false);
	}

	public void React(bool positively = true)
	{
		// Only negative reactions animate, and only while the button is active in the hierarchy.
		if (base.transform.gameObject.activeInHierarchy && !positively)
		{
			this.KillAndResetAnyAnimation();
			// Four yoyo loops of 0.3 s fade the label to grey and back twice, so it ends on white
			// after 1.2 s.
			this._textField.DOColor(Color.grey, 0.3f).SetLoops(4, LoopType.Yoyo);
		}
	}

	private void KillAndResetAnyAnimation()
	{
		this._textField.DOKill();
		this._textField.color = Color.white;
	}

	public void DisplaySelectionVisualizer(bool selected = true)
	{
		if (selected)
		{
			// With any other controller type, a selection request leaves the visualizer as it was;
			// only deselection hides it unconditionally.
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
