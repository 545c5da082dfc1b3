/*
 * Shows or hides the panel by toggling its own GameObject.
 */
using UnityEngine;

public class SavedMapCompletedPanelUIController : MonoBehaviour
{
  public void Show()
  {
    gameObject.SetActive(true);
  }

  public void Hide()
  {
    gameObject.SetActive(false);
  }
}
