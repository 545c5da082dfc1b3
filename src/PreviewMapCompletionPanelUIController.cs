/*
 * Shows a map's completion on a preview card as a vertical gauge, a completed badge with an
 * optional leaderboard icon at full completion, and a dim dark background when nothing is done.
 */
using UnityEngine;
using UnityEngine.UI;

public class PreviewMapCompletionPanelUIController : MonoBehaviour
{
  [SerializeField]
  Image _bg = default;
  [SerializeField]
  Image _completedImage = default;
  [SerializeField]
  Image _lbImage = default;
  [SerializeField]
  Transform _gaugePanel = default;

  /// <summary>
  /// completionPercent is a 0 to 1 fraction: 0.4 scales the gauge to 40% height, 1 or more counts
  /// as complete, and 0 or less hides the gauge. The leaderboard icon appears only when the map is
  /// complete.
  /// </summary>
  public void UpdateValues(float completionPercent, bool hasLeaderboard = false)
  {
    if (completionPercent > 0f)
    {
      if (completionPercent >= 1f)
      {
        _completedImage.gameObject.SetActive(true);
        _lbImage.gameObject.SetActive(hasLeaderboard);
        _gaugePanel.localScale = Vector3.one;
        _bg.color = new Color(1f, 1f, 1f, .49f);
      }
      else
      {
        _completedImage.gameObject.SetActive(false);
        _lbImage.gameObject.SetActive(false);
        _gaugePanel.localScale = new Vector3(1f, completionPercent, 1f);
        _bg.color = new Color(1f, 1f, 1f, .49f);
      }
    }
    else
    {
      _completedImage.gameObject.SetActive(false);
      _lbImage.gameObject.SetActive(false);
      _gaugePanel.localScale = Vector3.zero;
      _bg.color = new Color(0f, 0f, 0f, .2f);
    }
  }
}
