/*
 * Owns one map slot. It spawns the shop prefab into itself and gives that shop the slot id. It
 * also uses DOTween to animate two pieces by scale: the pointing arrow and the stat bubble. Each
 * show method first resets its piece and kills running tweens, so repeated calls restart from
 * scale zero instead of stacking animations.
 */
using System.Collections;
using DG.Tweening;
using TMPro;
using UnityEngine;

/// <summary>
/// Slot of a shop on the map. It holds the shop, the arrow that points at the slot, and the
/// end-of-day stat display of its shop: revenue, refused walkers or occupancy, one at a time.
/// </summary>
public class ShopPlaceHolderController : MonoBehaviour
{
    [SerializeField] private int _id;
    [SerializeField] private GameObject _bg;

    [Header("Arrow")]
    [SerializeField] private GameObject _arrow;

    [Header("Stat Data")]
    [SerializeField] private GameObject _statData;
    [SerializeField] private GameObject _revenueStatData;
    [SerializeField] private TextMeshPro _revenueTextField;
    [SerializeField] private GameObject _refusedStatData;
    [SerializeField] private TextMeshPro _refusedTextField;
    [SerializeField] private GameObject _occupancyStatData;
    [SerializeField] private SpriteRenderer _occupancySprite;
    [SerializeField] private Transform _occupancyArrow;

    public ShopController Shop { get; private set; }

    /// <summary>
    /// Spawns the shop as a child at the slot position, and the background is hidden once a shop
    /// stands there. Each call spawns another shop, and Shop refers to the newest.
    /// </summary>
    public void InstanciateShop()
    {
        var shopGO = Instantiate(ScriptableObjectsManager.PrefabLibrary.ShopPrefab,
            transform.position, Quaternion.identity, transform);
        Shop = shopGO.GetComponent<ShopController>();
        Shop.ID = _id;

        _bg.SetActive(false);
    }

    //#######################
    //## ARROW
    //#######################

    /// <summary>
    /// A negative duration keeps the arrow until ResetAndHideArrow.
    /// </summary>
    public void AnimateDisplayArrow(float delay, float duration)
    {
        ResetAndHideArrow();

        _arrow.SetActive(true);
        // Example with delay 1 and duration 2: the arrow grows from 1 s to 1.4 s, starts shrinking
        // at 3.4 s and is hidden at 3.6 s.
        _arrow.transform.DOScale(Vector3.one, 0.4f).SetDelay(delay).SetEase(Ease.OutBounce);
        if (duration >= 0)
        {
            _arrow.transform.DOScale(Vector3.zero, 0.2f).SetDelay(delay + 0.4f + duration)
                .OnComplete(() => _arrow.SetActive(false));
        }
    }

    public void ResetAndHideArrow()
    {
        _arrow.transform.DOKill();
        _arrow.transform.localScale = Vector3.zero;
        _arrow.SetActive(false);
    }

    //#######################
    //## STAT DATA
    //#######################

    /// <summary>
    /// The occupancy arrow turns from the left end of the arc (0) to its right end (1).
    /// </summary>
    public IEnumerator DoAnimateDisplayStatData(CapsuleToggleType toggleType, string money, int nbRefusedWalker, float occupancyRate)
    {
        ResetAndHideStatData();

        _revenueTextField.text = money;
        _refusedTextField.text = nbRefusedWalker.ToString();
        _occupancySprite.sprite = ScriptableObjectsManager.SpriteLibrary.GetOccupancySprite(occupancyRate);
        // Maps 0..1 onto 90..-90 degrees around z: 0 gives 90, 0.5 gives 0 and 1 gives -90.
        // Clamping keeps values outside the range on the ends of the arc.
        _occupancyArrow.localRotation = Quaternion.Euler(0f, 0f, 90f - 180f * Mathf.Clamp01(occupancyRate));

        ToggleStatDataType(toggleType);

        _statData.SetActive(true);
        // Yields until the grow tween ends, so a caller can wait for this slot before animating
        // the next one.
        yield return _statData.transform.DOScale(Vector3.one, 0.4f).SetEase(Ease.OutBack).WaitForCompletion();
    }

    public void ToggleStatDataType(CapsuleToggleType toggleType)
    {
        // Only the part matching the type stays active, and a type matching none of the three
        // hides them all.
        _revenueStatData.SetActive(toggleType == CapsuleToggleType.Revenue);
        _refusedStatData.SetActive(toggleType == CapsuleToggleType.Refused);
        _occupancyStatData.SetActive(toggleType == CapsuleToggleType.Occupancy);
    }

    public void AnimateHideStatData(float duration)
    {
        // Killing first lets the hide cut short a grow tween that is still running.
        _statData.transform.DOKill();
        _statData.transform.DOScale(Vector3.zero, duration)
            .OnComplete(() => _statData.SetActive(false));
    }

    public void ResetAndHideStatData()
    {
        _statData.transform.DOKill();
        _statData.transform.localScale = Vector3.zero;
        _statData.SetActive(false);
    }
}
