/*
 * Runs one influencer slot on the map. It keeps a list of attached walkers and an index into its
 * config list that marks which influencer type is open, with -1 meaning closed. Opening looks up
 * the config for the requested type, shows its icon, hides the add visual and tells every attached
 * walker to activate this influence; closing reverses that. Browsing and managing calls are
 * forwarded to the browser UI, which gets the same config list in Start, and they toggle the
 * radius preview. It also serves as a selectable element with a position and a browser.
 */
using System.Collections.Generic;
using UnityEngine;

public class InfluencerController : MonoBehaviour, IInGameElementSelectable
{
    public int ID;

    [SerializeField] private SpriteRenderer _influencerIcon;
    [SerializeField] private SpriteRenderer _radiusPreview;
    /// <summary>
    /// -1 means no influencer is open; IsOpen compares against it, and InfluencerType indexes the
    /// config list with it.
    /// </summary>
    private int _currentInfluencerConfigIndex = -1;
    private float _radius;
    /// <summary>
    /// Filled through AttachWalker and DetachWalker; opening and closing notify every walker in it.
    /// </summary>
    private List<WalkerController> _walkers = new List<WalkerController>();
    [SerializeField] private GameObject _selectionVisualizer;
    [SerializeField] private AddShopVisualUIController _addInfluencerVisual;
    [SerializeField] private InfluencerBrowserUIController _influencerBrowserUIController;
    [SerializeField] private List<InfluencerConfig> _influencerConfigs;

    void Start()
    {
        _influencerBrowserUIController.Initialize(_influencerConfigs);
    }

    public void SetRadius(float radius)
    {
        _radius = radius; // Circle radius extends on each side

        // Full width on x and y, because the preview circle spans the radius on both sides; z
        // stays at 1.
        var diameter = new Vector3(_radius * 2, _radius * 2, 1f);

        // Divides out the parent's scale so the preview keeps the diameter in the parent's space.
        // For example, with radius 1.5 and parent scale 2, the diameter is 3, the local scale
        // becomes 1.5 and the size under the parent is 3.
        var preventScaleInversion = new Vector3(1 / transform.parent.localScale.x, 1 / transform.parent.localScale.y,
            1 / transform.parent.localScale.z);
        var result = diameter;
        result.Scale(preventScaleInversion);

        _radiusPreview.gameObject.transform.localScale = result;
    }

    public void OpenInfluencer(InfluencerTypeEnum newInfluencerType)
    {
        _addInfluencerVisual.gameObject.SetActive(false);

        // The index is set before the icon lookup below, because InfluencerType reads it.
        // FindIndex gives -1 when no config has that type.
        _currentInfluencerConfigIndex =
            _influencerConfigs.FindIndex(e => e.InfluencerType == newInfluencerType);

        _influencerIcon.sprite =
            ScriptableObjectsManager.SpriteLibrary.GetInfluencerIcon(InfluencerType);
        _influencerIcon.gameObject.SetActive(true);

        // Walkers are notified after the index changes, so they see the new type through this
        // controller.
        foreach (WalkerController wc in _walkers)
        {
            wc.ActivateInfluence(this);
        }
    }

    public void ExchangeInfluencer(InfluencerTypeEnum influencerType)
    {
        // Closing first deactivates the old influence on each walker before the new type is
        // activated.
        CloseInfluencer();
        OpenInfluencer(influencerType);
    }

    public void CloseInfluencer()
    {
        foreach (WalkerController wc in _walkers)
        {
            wc.DeActivateInfluence(this);
        }

        // Cleared only after walkers are notified, so InfluencerType still resolves during their
        // DeActivateInfluence calls.
        _currentInfluencerConfigIndex = -1;

        _influencerIcon.gameObject.SetActive(false);

        _addInfluencerVisual.gameObject.SetActive(true);
    }

    public void ResetAndDetachAllWalkers()
    {
        // Empties the list from the back without calling DeActivateInfluence on any walker, unlike
        // CloseInfluencer.
        for (var i = _walkers.Count - 1; i >= 0; i--)
        {
            _walkers.RemoveAt(i);
        }
    }

    public bool IsOpen => _currentInfluencerConfigIndex > -1;

    public InfluencerTypeEnum InfluencerType => _influencerConfigs[_currentInfluencerConfigIndex].InfluencerType;

    public void AttachWalker(WalkerController wc)
    {
        _walkers.Add(wc);
    }

    public void DetachWalker(WalkerController wc)
    {
        _walkers.Remove(wc);
    }

    /// <summary>
    /// Uses the browser's current browsing index, which can differ from the open config's index.
    /// </summary>
    public InfluencerConfig CurrentlyBrowsedInfluencer =>
        _influencerConfigs[_influencerBrowserUIController.BrowsingIndex];

    public void StartManagingInfluencer()
    {
        // Passes the open index, which is -1 when the slot is closed.
        _influencerBrowserUIController.StartManagingInfluencer(_currentInfluencerConfigIndex);
        _radiusPreview.gameObject.SetActive(true);
    }

    public void CancelManagingInfluencer()
    {
        _influencerBrowserUIController.CancelManagingInfluencer();
        _radiusPreview.gameObject.SetActive(false);
    }

    public void StartBrowsingInfluencerTypes()
    {
        _addInfluencerVisual.ToneDown(true);
        _influencerBrowserUIController.StartBrowsingInfluencerTypes();
        _radiusPreview.gameObject.SetActive(true);
    }

    public void CancelBrowsingInfluencerTypes()
    {
        _influencerBrowserUIController.CancelBrowsingInfluencerTypes();
        _addInfluencerVisual.ToneDown(false);
        _radiusPreview.gameObject.SetActive(false);
    }

    public void NotifyInfluencerBrowserButtonActionRefused()
    {
        _influencerBrowserUIController.NotifyButtonActionRefused();
    }

    public void AttemptInputBrowseInfluencerItem(int itemIndex) =>
        _influencerBrowserUIController.AttemptInputBrowseInfluencerItem(itemIndex);

    public void DisplaySelectionVisualizer(bool selected = true)
    {
        if (selected)
        {
            // The highlight appears only under joystick or keyboard control; any other controller
            // type shows nothing when selected.
            if (InputControlsHelper.GetControllerType() == Rewired.ControllerType.Joystick ||
                InputControlsHelper.GetControllerType() == Rewired.ControllerType.Keyboard)
                _selectionVisualizer.SetActive(true);
        }
        else
        {
            _selectionVisualizer.SetActive(false);
        }
    }

    public InGameElementSelectableType ElementSelectableType => InGameElementSelectableType.Influencer;

    public IInGameSelectableBrowser Browser => _influencerBrowserUIController;
    public Vector2 Position => transform.position;
}
