/*
 * Drives an in-game shop picker in two modes: browsing shop types to buy, entered with
 * StartBrowsingShopTypes, and managing an already placed shop, entered with StartManagingShop,
 * where browsing its own type offers an upgrade and browsing any other type offers an exchange.
 * Item input goes through AttemptInputBrowseShopItem, which selects an item on the first press and
 * opens the matching detail popup on a second press of the same item. The browsing index, managing
 * index and level, popup flag and exchange-confirmation flag are shared state that
 * RefreshButtonView reads to pick which action button is shown. FindBrowserSelectable and the
 * selectable helpers map directional navigation across the item grid, the action buttons and the
 * popups.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;

public class ShopBrowserUIController : MonoBehaviour, IInGameSelectableBrowser
{
    /// <summary>
    /// Indexed the same way as _shopConfigs, since _browsingIndex and _managingIndex address both
    /// lists; navigation treats the items as a grid three wide.
    /// </summary>
    [SerializeField] List<ShopBrowserItemUIController> _shopItems;
    [SerializeField] BrowserBuyShopButtonUIController _buyButton;
    [SerializeField] BrowserUpgradeShopButtonUIController _upgradeButton;
    [SerializeField] BrowserActionButtonUIController _exchangeButton;
    [SerializeField] ShopBrowserConfirmButtonUIController _askForExchangeConfirmationButton;
    [SerializeField] BuyShopDetailPopupUIController _buyPopup;
    [SerializeField] UpgradeShopDetailPopupUIController _upgradePopup;
    [SerializeField] ExchangeShopDetailPopupUIController _exchangePopup;
	[SerializeField] SpriteRenderer _delaySpriteRenderer;

	List<ShopConfig> _shopConfigs;
    /// <summary>
    /// -1 means no item is browsed; any other value indexes both _shopItems and _shopConfigs.
    /// </summary>
    int _browsingIndex = -1;
    public int BrowsingIndex { get { return _browsingIndex; } }
    /// <summary>
    /// -1 outside managing mode; its sign decides whether buttons and popups offer buying or an
    /// upgrade or exchange.
    /// </summary>
    int _managingIndex = -1;
    int _managingLevelIndex = -1;
    bool _isDisplayingDetailPopup;
    /// <summary>
    /// While true, item input only nudges the confirmation button, and RefreshButtonView shows
    /// nothing but that button.
    /// </summary>
    bool _isWaitingForExchangeConfirmation;

	public bool IsProposingAwaitingAction { get; private set; }

	/// <summary>
	/// Forwarded to the buy button's display and set back to 0 when browsing is cancelled.
	/// </summary>
	int _nbFreeShop = 0;

	///////////////////////////////////////////
	// Display

	public void Initialize(List<ShopConfig> shopConfig)
    {
        // Must run before any popup or button refresh, because they all read shop data from
        // _shopConfigs.
        _shopConfigs = shopConfig;
        _shopItems.ForEach((e) => e.Initialize());
    }

    public void StartBrowsingShopTypes(int nbFreeShop)
    {
		_nbFreeShop = nbFreeShop;
		// Clears any earlier selection; when one existed, the refresh inside hides the buy button.
		SetBrowsingIndex(-1);
        Display();
    }

    public void CancelBrowsingShopTypes()
    {
		_nbFreeShop = 0;
		// Selection, popups and the awaiting-action proposal are cleared before RefreshButtonView
		// so the buttons reflect an empty state before the view is hidden.
		ResetBrowsingIndex();
        CloseAnyDetailPopup();
		CancelProposingAwaitingAction();
		RefreshButtonView();
        Hide();
    }

    public void StartManagingShop(int currentShopConfigIndex, int currentShopLevelIndex)
    {
        // The managing index is set before the browsing index because SetBrowsingIndex refreshes
        // the buttons, which need managing mode to be active to show the upgrade button instead of
        // the buy button.
        SetManagingIndex(currentShopConfigIndex, currentShopLevelIndex);
        SetBrowsingIndex(currentShopConfigIndex);
        // Managing mode opens straight on the upgrade comparison for the current shop.
        DisplayUpgradeShopDetailPopup();
        Display();
    }

    public void CancelManagingShop()
    {
        ResetBrowsingIndex();
        ResetManagingIndex();
		CancelProposingAwaitingAction();
		// Cleared before RefreshButtonView, otherwise the refresh would keep showing only the
		// confirmation button.
		_isWaitingForExchangeConfirmation = false;
        CloseAnyDetailPopup();
        RefreshButtonView();
        Hide();
    }

	///////////////////////////////////////////
	// Selection

	public void AttemptInputBrowseShopItem(int itemIndex)
    {
        // Checks run in priority order: a pending exchange confirmation swallows the input, an
        // open popup is closed, a second press on the browsed item opens its popup, and any other
        // press moves the selection. Example while managing shop 2: pressing 5 selects it,
        // pressing 5 again opens the exchange popup, and the next press only closes that popup.
        if (_isWaitingForExchangeConfirmation)
        {
            _askForExchangeConfirmationButton.NotifyWaitingForAnswer();
        }
        else if (_isDisplayingDetailPopup)
        {
            CloseAnyDetailPopup();
        }
        else if (_browsingIndex != -1 && _browsingIndex == itemIndex)
        {
            // No managed shop means a buy popup, the managed shop itself means an upgrade popup,
            // and any other type means an exchange popup.
            if (_managingIndex < 0) DisplayBuyShopDetailPopup();
            else if (_browsingIndex == _managingIndex) DisplayUpgradeShopDetailPopup();
            else DisplayExchangeShopDetailPopup();
        }
        else
        {
            SetBrowsingIndex(itemIndex);
        }
		// Plays for every input, including ones that were swallowed or only closed a popup.
		PersistenceManager.SoundManager.PlayCurrentShopBrowsingChanged();
	}

	///////////////////////////////////////////
	// Action

	public void StartAskingForExchangeConfirmation()
    {
        _isWaitingForExchangeConfirmation = true;
        RefreshButtonView();
    }

    public void CancelAskingForExchangeConfirmation()
    {
        _isWaitingForExchangeConfirmation = false;
        CloseAnyDetailPopup();
        RefreshButtonView();
    }

	public void StartProposingAwaitingAction()
	{
		// The guard makes repeated calls harmless: the refused reaction on all three buttons and
		// the delay sprite only happen on the transition to proposing.
		if (!IsProposingAwaitingAction)
		{
			IsProposingAwaitingAction = true;
			NotifyButtonActionRefused();
			_delaySpriteRenderer.gameObject.SetActive(true);
		}
	}

	public void CancelProposingAwaitingAction()
	{
		if (IsProposingAwaitingAction)
		{
			IsProposingAwaitingAction = false;
			_delaySpriteRenderer.gameObject.SetActive(false);
		}
	}

	///////////////////////////////////////////
	// Internals

	public void NotifyButtonActionRefused()
	{
		_buyButton.React(false);
		_upgradeButton.React(false);
		_exchangeButton.React(false);
	}

	/// <summary>
	/// All three popups are hidden because the flag does not record which one is open; the flag is
	/// cleared in every case.
	/// </summary>
	void CloseAnyDetailPopup()
    {
        if (_isDisplayingDetailPopup)
        {
            _buyPopup.Hide();
            _upgradePopup.Hide();
            _exchangePopup.Hide();
        }
        _isDisplayingDetailPopup = false;
    }

    void DisplayBuyShopDetailPopup()
    {
        // Buying shows level 0 stats, the level a newly bought shop starts at.
        _isDisplayingDetailPopup = true;
        _buyPopup.RefreshView(
			ScriptableObjectsManager.SpriteLibrary.GetShopIcon(_shopConfigs[_browsingIndex].ShopType),
			_shopConfigs[_browsingIndex].ShopLevelConfigs[0].Windows.Count,
            _shopConfigs[_browsingIndex].ShopLevelConfigs[0].RevenuePerWalker,
            _shopConfigs[_browsingIndex].ShopLevelConfigs[0].DismissTime);
        _buyPopup.Display();
		PersistenceManager.SoundManager.PlayShowShopDetailSound();
	}

	void DisplayUpgradeShopDetailPopup()
    {
        _isDisplayingDetailPopup = true;

        // Example with three levels: at level index 1 the upgraded index 2 is below 3, so both
        // levels are compared; at index 2 the upgraded index 3 is not, so the max view is used.
        int upgradedLevelIndex = _managingLevelIndex + 1;
        if (upgradedLevelIndex < _shopConfigs[_managingIndex].ShopLevelConfigs.Count)
        {
			Sprite levelIcon = null;
			Sprite upgradedLevelIcon = null;
			_upgradePopup.RefreshView(
                ScriptableObjectsManager.SpriteLibrary.GetShopAndLevelIcon(_shopConfigs[_managingIndex].ShopType, _managingLevelIndex, out levelIcon),
                levelIcon,
				ScriptableObjectsManager.SpriteLibrary.GetShopAndLevelIcon(_shopConfigs[_managingIndex].ShopType, upgradedLevelIndex, out upgradedLevelIcon),
				upgradedLevelIcon,
				_shopConfigs[_managingIndex].CumulatedNumberOfWindowsUntilIndex(_managingLevelIndex),
                _shopConfigs[_managingIndex].CumulatedNumberOfWindowsUntilIndex(upgradedLevelIndex),
                _shopConfigs[_managingIndex].ShopLevelConfigs[_managingLevelIndex].RevenuePerWalker,
                _shopConfigs[_managingIndex].ShopLevelConfigs[upgradedLevelIndex].RevenuePerWalker,
                _shopConfigs[_managingIndex].ShopLevelConfigs[_managingLevelIndex].DismissTime);
        }
        else // reach max
        {
			Sprite levelIcon = null;
            _upgradePopup.RefreshViewAtMax(
				ScriptableObjectsManager.SpriteLibrary.GetShopAndLevelIcon(_shopConfigs[_managingIndex].ShopType, _managingLevelIndex, out levelIcon),
				levelIcon,
				_shopConfigs[_managingIndex].CumulatedNumberOfWindowsUntilIndex(_managingLevelIndex),
                _shopConfigs[_managingIndex].ShopLevelConfigs[_managingLevelIndex].RevenuePerWalker,
                _shopConfigs[_managingIndex].ShopLevelConfigs[_managingLevelIndex].DismissTime);
		}
        _upgradePopup.Display();
		PersistenceManager.SoundManager.PlayShowShopDetailSound();
	}
    
    void DisplayExchangeShopDetailPopup()
    {
        _isDisplayingDetailPopup = true;
		
		// Compares the managed shop at its current level with the browsed type at level 0, which
		// is what an exchange would place.
		Sprite curIcon = null;
		_exchangePopup.RefreshView(
			ScriptableObjectsManager.SpriteLibrary.GetShopAndLevelIcon(_shopConfigs[_managingIndex].ShopType, _managingLevelIndex, out curIcon),
			curIcon,
			ScriptableObjectsManager.SpriteLibrary.GetShopIcon(_shopConfigs[_browsingIndex].ShopType),
			_shopConfigs[_managingIndex].CumulatedNumberOfWindowsUntilIndex(_managingLevelIndex),
            _shopConfigs[_browsingIndex].ShopLevelConfigs[0].Windows.Count,
            _shopConfigs[_managingIndex].ShopLevelConfigs[_managingLevelIndex].RevenuePerWalker,
            _shopConfigs[_browsingIndex].ShopLevelConfigs[0].RevenuePerWalker,
            _shopConfigs[_managingIndex].ShopLevelConfigs[_managingLevelIndex].DismissTime,
            _shopConfigs[_browsingIndex].ShopLevelConfigs[0].DismissTime);
        _exchangePopup.Display();
		PersistenceManager.SoundManager.PlayShowShopDetailSound();
	}

	void SetBrowsingIndex(int newBrowsingIndex)
    {
        // Does nothing when the index is unchanged, so buttons are only refreshed on a real
        // change; ResetBrowsingIndex first deselects the old item and cancels any awaiting-action
        // proposal.
        if (_browsingIndex != newBrowsingIndex)
        {
            ResetBrowsingIndex();
            // Passing -1 leaves nothing selected, and the refresh then reflects that.
            if (newBrowsingIndex != -1)
            {
                _browsingIndex = newBrowsingIndex;
                _shopItems[_browsingIndex].SetSelected(true);
            }            
            RefreshButtonView();
        }
    }

    void ResetBrowsingIndex()
    {
        if (_browsingIndex != -1)
        {
			CancelProposingAwaitingAction();
			_shopItems[_browsingIndex].SetSelected(false);
            _browsingIndex = -1;           
        }
    }

    void SetManagingIndex(int newManagingIndex, int newManagingLevelIndex)
    {
        _managingIndex = newManagingIndex;
        _managingLevelIndex = newManagingLevelIndex;
        // The item view is told the level so it can show it while this shop is managed.
        _shopItems[_managingIndex].SetManaged(true, _managingLevelIndex);
    }

    void ResetManagingIndex()
    {
        if (_managingIndex != -1)
        {
            _shopItems[_managingIndex].SetManaged(false, 0);
            _managingIndex = -1;
            _managingLevelIndex = 0;
        }
    }

    void RefreshButtonView()
    {
        // Confirmation mode overrides everything else and hides all three action buttons.
        if (_isWaitingForExchangeConfirmation)
        {
            _buyButton.Hide();
            _upgradeButton.Hide();
            _exchangeButton.Hide();
            _askForExchangeConfirmationButton.Display("");
            return;
        }
        _askForExchangeConfirmationButton.Hide();

        if (_managingIndex > -1)
        {
            if (_managingIndex == _browsingIndex)
            {
                // The upgrade cost is the buying cost of the next level; at the last level the
                // button gets an empty cost and true instead.
                int upgradedLevelIndex = _managingLevelIndex + 1;
                _buyButton.Hide();
                _exchangeButton.Hide();
                if (upgradedLevelIndex < _shopConfigs[_managingIndex].ShopLevelConfigs.Count)
                {
                    string cost = DataHelper.FormatMoney(_shopConfigs[_managingIndex].ShopLevelConfigs[upgradedLevelIndex].BuyingCost);
                    _upgradeButton.Display(cost, false);
                }
                else
                {
					_upgradeButton.Display("", true);
                }                
            }
            else
            {
                _buyButton.Hide();
                _upgradeButton.Hide();
                // The exchange cost is the browsed type's level 0 buying cost.
                string cost = DataHelper.FormatMoney(_shopConfigs[_browsingIndex].ShopLevelConfigs[0].BuyingCost);
                _exchangeButton.Display(cost);
            }
        }
        else
        {
            _upgradeButton.Hide();
            _exchangeButton.Hide();
            if (_browsingIndex != -1)
			{
				// Buying also uses level 0's buying cost, with the free-shop count passed along.
				_buyButton.Display(DataHelper.FormatMoney(_shopConfigs[_browsingIndex].ShopLevelConfigs[0].BuyingCost), _nbFreeShop);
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
        // Initial focus is the upgrade button when managing, otherwise the item at index 4.
        if (_managingIndex > -1)
            return _upgradeButton;
        else
            return _shopItems[4];
    }

    public IInGameBrowserElementSelectable FindBrowserSelectable(IInGameBrowserElementSelectable currentBrowserElementSelected, MoveDirection moveDir)
    {
        if (currentBrowserElementSelected != null)
        {
            if (currentBrowserElementSelected is IInGameBrowserItem)
            {
                // Left and Right step by one and Up and Down by three. Example: from index 4, Up
                // gives 1 and Down gives 7; if 7 is past the item count, focus drops to the
                // visible action button.
                int newIndex = -1;
                switch (moveDir)
                {
                    case MoveDirection.Left: newIndex = ((IInGameBrowserItem)currentBrowserElementSelected).Index - 1; break;
                    case MoveDirection.Up: newIndex = ((IInGameBrowserItem)currentBrowserElementSelected).Index - 3; break;
                    case MoveDirection.Right: newIndex = ((IInGameBrowserItem)currentBrowserElementSelected).Index + 1; break;
                    case MoveDirection.Down: newIndex = ((IInGameBrowserItem)currentBrowserElementSelected).Index + 3; break;
                }
                // A negative index returns null, so moving up or left off the grid keeps the
                // current focus with the caller.
                if (newIndex >= 0)
                {
                    if (newIndex < _shopItems.Count)
                        return _shopItems[newIndex];
                    else
                        return ActionButtonSelectable();
                }
            }
            else if (currentBrowserElementSelected is IInGameBrowserActionButton)
            {
                if (moveDir == MoveDirection.Up)
                {
                    // Up from an action button goes to the open popup, or else back to the first
                    // selectable.
                    if (_isDisplayingDetailPopup) return PopupSelectable();
                    else return FirstSelectable();
                }
            }
            else if (currentBrowserElementSelected is IInGameBrowserDetailPopup)
            {
                if (moveDir == MoveDirection.Down) return ActionButtonSelectable();
            }
        }
        return null;
    }

    public IInGameBrowserElementSelectable BrowsedItemSelectable()
    {
        if (_browsingIndex >= 0 && _browsingIndex < _shopItems.Count)
            return _shopItems[_browsingIndex];
        return null;
    }

    public IInGameBrowserElementSelectable PopupSelectable()
    {
        if (_isDisplayingDetailPopup)
        {
            // Returns the first active popup in buy, upgrade, exchange order.
            if (_buyPopup.gameObject.activeInHierarchy) return _buyPopup;
            if (_upgradePopup.gameObject.activeInHierarchy) return _upgradePopup;
            if (_exchangePopup.gameObject.activeInHierarchy) return _exchangePopup;
        }
        return null;
    }

    public IInGameBrowserElementSelectable ActionButtonSelectable()
    {
        // Returns the first active button in buy, upgrade, exchange order, or null when all are
        // hidden.
        if (_buyButton.gameObject.activeInHierarchy) return _buyButton;
        if (_upgradeButton.gameObject.activeInHierarchy) return _upgradeButton;
        if (_exchangeButton.gameObject.activeInHierarchy) return _exchangeButton;
        return null;
    }
}
