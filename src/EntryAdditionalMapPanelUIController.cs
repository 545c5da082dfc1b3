/*
 * Shows or hides its panel; calling Display with no argument hides it.
 */
using UnityEngine;

internal class EntryAdditionalMapPanelUIController : MonoBehaviour
{
    public void Display(bool display = false)
    {
        gameObject.SetActive(display);
    }
}
