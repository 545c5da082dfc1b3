/*
 * Shows or hides this element and toggles its plus visual.
 */
using UnityEngine;

public class AddShopVisualUIController : MonoBehaviour
{
  [SerializeField] private GameObject _plusVisual;
  
  public void Display(bool display = true)
  {
    this.transform.gameObject.SetActive(display);
  }

  public void ToneDown(bool tonedown = true)
  {
    // Inverted: toning down hides the plus visual, and passing false shows it again.
    _plusVisual.SetActive(!tonedown);
  }
}
