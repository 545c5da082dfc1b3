/*
 * Runs the influencer browser of one placeholder through two indexes into both the item list and
 * the config list: _browsingIndex, the highlighted item, and _managingIndex, the placed
 * influencer's item, each -1 when unset. StartBrowsingInfluencerTypes opens it for an empty
 * placeholder and StartManagingInfluencer for a placed influencer;
 * AttemptInputBrowseInfluencerItem moves the highlight, and each cancel clears both indexes and
 * hides it. Every index change goes through RefreshButtonView, which picks the buy, exchange or
 * destroy button from the two indexes. Initialize has to run first, since RefreshButtonView reads
 * the configs. The selectable methods let controller navigation move along the row and down to the
 * shown button.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Browser of an influencer placeholder: one item per influencer type in a row, and the buy,
/// exchange and destroy buttons under it. Item indexes match the influencer configs.
/// </summary>
public class InfluencerBrowserUIController : MonoBehaviour, IInGameSelectableBrowser
{
    /// <summary>
    /// Kept in row order; FindBrowserSelectable indexes this list with each item's Index, so list
    /// position and Index must match.
    /// </summary>
    [SerializeField] List<InfluencerBrowserItemUIController> _influencerItems;
    [SerializeField] BrowserActionButtonUIController _buyButton;
    [SerializeField] BrowserActionButtonUIController _exchangeButton;
    [SerializeField] BrowserActionButtonUIController _destroyButton;

    List<InfluencerConfig> _influencerConfigs;
    /// <summary>
    /// Which item is highlighted; -1 when none.
    /// </summary>
    int _browsingIndex = -1;
    public int BrowsingIndex { get { return _browsingIndex; } }
    /// <summary>
    /// The placed influencer's item; -1 on an empty placeholder, which puts the browser in buy
    /// mode.
    /// </summary>
    int _managingIndex = -1;

    ///////////////////////////////////////////
    // Display

    public void Initialize(List<InfluencerConfig> influencerConfigs)
    {
        _influencerConfigs = influencerConfigs;
        _influencerItems.ForEach((e) => e.Initialize());
    }

    public void StartBrowsingInfluencerTypes()
    {
        // Starts with nothing highlighted, so no action button shows until an item is picked; if
        // the index is already -1, SetBrowsingIndex does nothing and the buttons keep their state.
        SetBrowsingIndex(-1);
        Display();
    }

    public void CancelBrowsingInfluencerTypes()
    {
        ResetBrowsingIndex();
        RefreshButtonView();
        Hide();
    }

    public void StartManagingInfluencer(int currentInfluencerConfigIndex)
    {
        // The managing index is set first so that the RefreshButtonView run by SetBrowsingIndex
        // sees both equal and offers destroy: opening with 2 gives managing 2, browsing 2, and the
        // destroy button.
        SetManagingIndex(currentInfluencerConfigIndex);
        SetBrowsingIndex(currentInfluencerConfigIndex);
        Display();
    }

    public void CancelManagingInfluencer()
    {
        // Both indexes are cleared before the refresh, so with managing and browsing at -1 every
        // action button ends hidden.
        ResetBrowsingIndex();
        ResetManagingIndex();
        RefreshButtonView();
        Hide();
    }

    ///////////////////////////////////////////
    // Selection

    public void AttemptInputBrowseInfluencerItem(int itemIndex)
    {
        SetBrowsingIndex(itemIndex);
        // The sound plays even when the same item is picked again and the index doesn't change.
        PersistenceManager.SoundManager.PlayCurrentShopBrowsingChanged();
    }

    ///////////////////////////////////////////
    // Internals

    public void NotifyButtonActionRefused()
    {
        // All three buttons react, whichever of them is shown.
        _buyButton.React(false);
        _exchangeButton.React(false);
        _destroyButton.React(false);
    }

    void SetBrowsingIndex(int newBrowsingIndex)
    {
        // Picking the current index again changes nothing and skips the refresh.
        if (_browsingIndex != newBrowsingIndex)
        {
            // The old item loses its highlight first, so no more than one item is highlighted at a
            // time.
            ResetBrowsingIndex();
            if (newBrowsingIndex != -1)
            {
                _browsingIndex = newBrowsingIndex;
                _influencerItems[_browsingIndex].SetSelected(true);
            }
            RefreshButtonView();
        }
    }

    void ResetBrowsingIndex()
    {
        if (_browsingIndex != -1)
        {
            _influencerItems[_browsingIndex].SetSelected(false);
            _browsingIndex = -1;
        }
    }

    void SetManagingIndex(int newManagingIndex)
    {
        _managingIndex = newManagingIndex;
        // No range check: the index must be a valid item position.
        _influencerItems[_managingIndex].SetManaged(true);
    }

    void ResetManagingIndex()
    {
        if (_managingIndex != -1)
        {
            _influencerItems[_managingIndex].SetManaged(false);
            _managingIndex = -1;
        }
    }

    /// <summary>
    /// The open influencer's own item offers destroy (no refund), another item offers exchange at
    /// its price, and on an empty placeholder the browsed item offers buy.
    /// </summary>
    void RefreshButtonView()
    {
        // Worked cases: managing 1 and browsing 1 shows destroy with an empty price; managing 1
        // and browsing 3 shows exchange at config 3's BuyingCost; managing -1 and browsing 2 shows
        // buy at config 2's BuyingCost; managing 1 and browsing -1 hides every button.
        if (_managingIndex > -1)
        {
            _buyButton.Hide();
            if (_managingIndex == _browsingIndex)
            {
                _exchangeButton.Hide();
                _destroyButton.Display("");
            }
            else
            {
                _destroyButton.Hide();
                if (_browsingIndex != -1)
                {
                    _exchangeButton.Display(DataHelper.FormatMoney(_influencerConfigs[_browsingIndex].BuyingCost));
                }
                else
                {
                    _exchangeButton.Hide();
                }
            }
        }
        else
        {
            _exchangeButton.Hide();
            _destroyButton.Hide();
            if (_browsingIndex != -1)
            {
                _buyButton.Display(DataHelper.FormatMoney(_influencerConfigs[_browsingIndex].BuyingCost));
            }
            else
            {
                _buyButton.Hide();
            }
        }
    }

    void Display()
    {
        transform.gameObject.SetActive(true);
        PersistenceManager.SoundManager.PlayStartBrowsingShopSound();
    }

    void Hide()
    {
        transform.gameObject.SetActive(false);
        PersistenceManager.SoundManager.PlayStopEditingShopSound();
    }

    ///////////////////////////////////////////
    // Selectable

    public IInGameBrowserElementSelectable FirstSelectable()
    {
        // A placed influencer starts the controller on destroy; otherwise on the middle item,
        // Count / 2, which is index 1 of 3 items or 2 of 4.
        if (_managingIndex > -1)
            return _destroyButton;
        else
            return _influencerItems[_influencerItems.Count / 2];
    }

    public IInGameBrowserElementSelectable FindBrowserSelectable(IInGameBrowserElementSelectable currentBrowserElementSelected, MoveDirection moveDir)
    {
        if (currentBrowserElementSelected != null)
        {
            if (currentBrowserElementSelected is IInGameBrowserItem)
            {
                int index = ((IInGameBrowserItem)currentBrowserElementSelected).Index;
                // Left and Right stop at the row's ends by returning null; Down goes to whichever
                // action button is active, which can also be null; Up from an item falls through
                // to null.
                switch (moveDir)
                {
                    case MoveDirection.Left:
                        if (index - 1 >= 0) return _influencerItems[index - 1];
                        break;
                    case MoveDirection.Right:
                        if (index + 1 < _influencerItems.Count) return _influencerItems[index + 1];
                        break;
                    case MoveDirection.Down:
                        return ActionButtonSelectable();
                }
            }
            else if (currentBrowserElementSelected is IInGameBrowserActionButton)
            {
                if (moveDir == MoveDirection.Up)
                {
                    // Up from a button goes back to the highlighted item, or to the middle item
                    // when nothing is highlighted.
                    return BrowsedItemSelectable() ?? _influencerItems[_influencerItems.Count / 2];
                }
            }
        }
        return null;
    }

    public IInGameBrowserElementSelectable BrowsedItemSelectable()
    {
        // The range check turns the -1 of an unset index into null.
        if (_browsingIndex >= 0 && _browsingIndex < _influencerItems.Count)
            return _influencerItems[_browsingIndex];
        return null;
    }

    /// <summary>
    /// The influencer browser has no detail popup.
    /// </summary>
    public IInGameBrowserElementSelectable PopupSelectable()
    {
        return null;
    }

    IInGameBrowserElementSelectable ActionButtonSelectable()
    {
        // Checked in the order buy, exchange, destroy; activeInHierarchy makes this null while the
        // browser itself is inactive.
        if (_buyButton.gameObject.activeInHierarchy) return _buyButton;
        if (_exchangeButton.gameObject.activeInHierarchy) return _exchangeButton;
        if (_destroyButton.gameObject.activeInHierarchy) return _destroyButton;
        return null;
    }
}
