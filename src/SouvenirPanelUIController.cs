/*
 * Shows a screenshot with a title as a souvenir card that slides in when shown and slides out
 * before deactivating when its button is clicked.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using DG.Tweening;

public class SouvenirPanelUIController : MonoBehaviour
{
	[SerializeField] RawImage _image;
	[SerializeField] TextMeshProUGUI _title;

	Texture2D _screenshot;

	public void Setup(Texture2D texture, string title = "[Town's Name]")
	{
		_screenshot = texture;
		_image.texture = texture;
		_title.text = title;
	}

	public void Show()
	{
		// The panel is moved 10 right and 80 up, activated, then eased back to where it was over
		// 0.5 seconds.
		float offsetX = 10f;
		float offsetY = 80f;
        
        Vector3 offset = new Vector3(offsetX, offsetY);
        Vector3 newPosition = transform.position;
        newPosition += offset;
		
		transform.position = newPosition;
		
		gameObject.SetActive(true);
		
		transform.DOBlendableMoveBy(-offset, 0.5f).SetEase(Ease.OutCirc);
	}

	void Hide()
	{
		Vector2 offset = new Vector3(80f, 10f);
		// After the 0.2 second move by (80, 10) the panel deactivates and moves back by the same
		// amount, so the next Show starts from its original spot.
		transform.DOBlendableMoveBy(offset, 0.2f).OnComplete(() => { gameObject.SetActive(false); transform.position -= (Vector3)offset; });
	}

	public void OnButtonClick()
    {
		Hide();
	}
}
