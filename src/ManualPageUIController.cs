/*
 * Shows or hides a single manual page object.
 */
using UnityEngine;

public class ManualPageUIController : MonoBehaviour
{
	public void Display()
	{
		gameObject.SetActive(true);
	}

	public void Hide()
	{
		gameObject.SetActive(false);
	}
}
