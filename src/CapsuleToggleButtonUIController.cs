/*
 * Swaps a capsule toggle's image between its on and off sprite. ToggleType, which is Revenue
 * unless set in the inspector, tells callers which toggle this is.
 */
using UnityEngine;
using UnityEngine.UI;

public class CapsuleToggleButtonUIController : MonoBehaviour
{
	[SerializeField]
	private Image _buttonImage;

	[SerializeField]
	private Sprite _onSprite;

	[SerializeField]
	private Sprite _offSprite;

	[SerializeField]
	private CapsuleToggleType _toggleType = CapsuleToggleType.Revenue;

	public CapsuleToggleType ToggleType => this._toggleType;

	public void SetSelected(bool selected = true)
	{
		this._buttonImage.sprite = (selected ? this._onSprite : this._offSprite);
	}
}
