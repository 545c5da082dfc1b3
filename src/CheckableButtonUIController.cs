/*
 * Marks a button identified by ID as checked: the check image shows and the background takes the
 * settings highlight color; otherwise the background is half-transparent black.
 */
using UnityEngine;
using UnityEngine.UI;

public class CheckableButtonUIController : MonoBehaviour
{
	[SerializeField]
	private Image _BGImage;

	[SerializeField]
	private Image _checkImage;

	[SerializeField]
	private string _id;

	public string ID => this._id;

	public void Check(bool check = true)
	{
		this._checkImage.gameObject.SetActive(check);
		this._BGImage.color = ((!check) ? new Color(0f, 0f, 0f, 0.5f) : ScriptableObjectsManager.Settings.HighlightColor);
	}
}
