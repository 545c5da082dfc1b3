/*
 * Displays a saved-day slot as its day number and the map's total-day goal, both as plain
 * integers.
 */
using TMPro;
using UnityEngine;

public class SavedDayItemUIController : MonoBehaviour
{
  [SerializeField]
  TextMeshProUGUI _dayNumberTextField = default;
  [SerializeField]
  TextMeshProUGUI _totalDaysTextField = default;

  public void Setup(int dayNumber, int totalDays)
  {
    _dayNumberTextField.text = dayNumber.ToString();
    _totalDaysTextField.text = totalDays.ToString();
  }
}
