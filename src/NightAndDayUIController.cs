/*
 * Spins a panel a quarter turn with an elastic ease on each Rotate call, and Reset cancels any
 * spin and clears the rotation.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class NightAndDayUIController : MonoBehaviour
{
  [SerializeField]
  GameObject _rotatingPanel = default;

  public void Reset()
  {
    _rotatingPanel.transform.DOKill();
    _rotatingPanel.transform.localRotation = Quaternion.identity;
  }

  public void Rotate()
  {
    // WorldAxisAdd adds 90 degrees to the current angle, so successive calls accumulate: two
    // completed calls give 180 degrees.
    _rotatingPanel.transform.DORotate(new Vector3(0f, 0f, 90f), 1.2f, RotateMode.WorldAxisAdd)
      .SetEase(Ease.InOutElastic);
  }
}
