using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Plays a map's solution in the manual's solution page: its shop steps show one after another,
/// each as the icon of the shop type and level to set on the placeholder of ShopHintID. The game
/// is paused while the manual is open, so the steps follow unscaled time.
/// </summary>
public class SolucePlayerController : MonoBehaviour
{
    [SerializeField]
    private List<SoluceShopStep> _shopSteps;

    /// <summary>
    /// One hint a shop placeholder, in the order of their IDs: ShopHintID 1 is the first.
    /// </summary>
    [SerializeField]
    private List<Image> _shopHintIcons;

    [SerializeField]
    private List<Image> _shopHintLevelIcons;

    [SerializeField]
    private TextMeshProUGUI _stepTextField;

    [SerializeField]
    private float _stepInterval = 1f;

    private Coroutine _playingCoroutine;

    public void StartPlayingSolution()
    {
        StopPlayingSolution();
        _playingCoroutine = StartCoroutine(DoPlaySolution());
    }

    public void StopPlayingSolution()
    {
        if (_playingCoroutine != null)
        {
            StopCoroutine(_playingCoroutine);
            _playingCoroutine = null;
        }

        foreach (Image hint in _shopHintIcons)
        {
            hint.gameObject.SetActive(false);
        }
        _stepTextField.text = "";
    }

    private IEnumerator DoPlaySolution()
    {
        for (int i = 0; i < _shopSteps.Count; i++)
        {
            yield return new WaitForSecondsRealtime(_stepInterval);

            // A later step on the same placeholder upgrades or exchanges what an earlier one set.
            SoluceShopStep step = _shopSteps[i];
            int hintIndex = step.ShopHintID - 1;
            _shopHintIcons[hintIndex].sprite = ScriptableObjectsManager.SpriteLibrary.GetShopAndLevelIcon(step.ShopType, step.ShopUpgradeLevel, out Sprite levelIcon);
            _shopHintLevelIcons[hintIndex].sprite = levelIcon;
            _shopHintIcons[hintIndex].gameObject.SetActive(true);

            _stepTextField.text = (i + 1) + "/" + _shopSteps.Count;
        }

        _playingCoroutine = null;
    }
}
