using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shop built on a placeholder: opened, upgraded, exchanged and closed through its browser. During
/// the day it keeps up to its capacity of walkers (one per lit window), each for its dismiss time,
/// then charges them and lets them go, and it counts the day's money, refusals and occupancy.
/// </summary>
public class ShopController : MonoBehaviour, IInGameElementSelectable
{
    public int ID;

    [SerializeField] private SpriteRenderer _shopIcon;
    [SerializeField] private SpriteRenderer _shopLevelIcon;
    private int _currentShopConfigIndex = -1;
    private int _currentShopLevelIndex;
    private List<WalkerController> _walkers = new List<WalkerController>();
    private List<WindowController> _windows = new List<WindowController>();
    [SerializeField] private GameObject _selectionVisualizer;
    [SerializeField] private AddShopVisualUIController _addShopVisual;
    [SerializeField] private ShopBrowserUIController _shopBrowserUIController;
    [SerializeField] private List<ShopConfig> _shopConfigs;

    // Daily data:
    private int _dailyData_AmountCharged;
    private int _dailyData_AmountDelayedByLoan;
    private int _dailyData_NbRefusedWalker;
    private float _dailyData_OccupancySum;
    private int _dailyData_NbOccupancySamples;
    private float _dailyData_MaxOccupancy;

    /// <summary>
    /// Every window starts unavailable: only the open shop's windows, up to its level, are shown.
    /// </summary>
    void Awake()
    {
        foreach (ShopConfig shopConfig in _shopConfigs)
        {
            foreach (ShopLevelConfig shopLevelConfig in shopConfig.ShopLevelConfigs)
            {
                foreach (SpriteRenderer window in shopLevelConfig.Windows)
                {
                    window.gameObject.SetActive(false);
                }
            }
        }
    }

    void Start()
    {
        _shopBrowserUIController.Initialize(_shopConfigs);
    }

    public void OpenShop(ShopTypeEnum newShopType)
    {
        _addShopVisual.Display(false);

        _currentShopConfigIndex = _shopConfigs.FindIndex(e => e.ShopType == newShopType);
        _currentShopLevelIndex = 0;

        RefreshShopView();
        PlayConstructionSmokeEffect();
    }

    public void UpgradeShop()
    {
        _currentShopLevelIndex++;

        RefreshShopView();
        PlayConstructionSmokeEffect();
    }

    /// <summary>
    /// Unlike closing, exchanging keeps the walkers inside: they leave at their time and pay the new
    /// shop's price.
    /// </summary>
    public void ExchangeShop(ShopTypeEnum shopType)
    {
        _currentShopConfigIndex = _shopConfigs.FindIndex(e => e.ShopType == shopType);
        _currentShopLevelIndex = 0;

        RefreshShopView();
        PlayConstructionSmokeEffect();
    }

    /// <summary>
    /// Walkers inside are only forgotten: the caller resets them through the pool.
    /// </summary>
    public void CloseShop()
    {
        _walkers.Clear();

        _currentShopConfigIndex = -1;
        _currentShopLevelIndex = 0;

        RefreshShopView();

        _addShopVisual.Display(true);
    }

    public bool IsOpen => _currentShopConfigIndex > -1;

    public ShopTypeEnum ShopType => _shopConfigs[_currentShopConfigIndex].ShopType;

    public int ShopLevel => _currentShopLevelIndex;

    public float DismissTime => CurrentShopLevelConfig.DismissTime;

    private ShopLevelConfig CurrentShopLevelConfig =>
        _shopConfigs[_currentShopConfigIndex].ShopLevelConfigs[_currentShopLevelIndex];

    /// <summary>
    /// Null at the last level.
    /// </summary>
    public ShopLevelConfig NextUpgradeLevelConfig
    {
        get
        {
            int upgradedLevelIndex = _currentShopLevelIndex + 1;
            if (IsOpen && upgradedLevelIndex < _shopConfigs[_currentShopConfigIndex].ShopLevelConfigs.Count)
            {
                return _shopConfigs[_currentShopConfigIndex].ShopLevelConfigs[upgradedLevelIndex];
            }
            return null;
        }
    }

    private void RefreshShopView()
    {
        foreach (WindowController window in _windows)
        {
            window.ChangeState(WindowStateEnum.Unavailable);
        }
        _windows.Clear();

        if (IsOpen)
        {
            // The capacity is the windows of every level up to the current one.
            for (int i = 0; i <= _currentShopLevelIndex; i++)
            {
                foreach (SpriteRenderer window in _shopConfigs[_currentShopConfigIndex].ShopLevelConfigs[i].Windows)
                {
                    _windows.Add(new WindowController(window));
                }
            }

            Sprite shopLevelIcon = null;
            _shopIcon.sprite = ScriptableObjectsManager.SpriteLibrary.GetShopAndLevelIcon(ShopType, _currentShopLevelIndex, out shopLevelIcon);
            _shopLevelIcon.sprite = shopLevelIcon;
            _shopLevelIcon.enabled = shopLevelIcon != null;
            _shopIcon.gameObject.SetActive(true);
        }
        else
        {
            _shopIcon.gameObject.SetActive(false);
        }

        RefreshWindows();
    }

    /// <summary>
    /// One window is lit per walker inside.
    /// </summary>
    private void RefreshWindows()
    {
        for (int i = 0; i < _windows.Count; i++)
        {
            _windows[i].ChangeState(i < _walkers.Count ? WindowStateEnum.LightOn : WindowStateEnum.LightOff);
        }
    }

    private void PlayConstructionSmokeEffect()
    {
        Instantiate(ScriptableObjectsManager.PrefabLibrary.ConstructionSmokeEffectPrefab, transform.position, Quaternion.identity, transform);
    }

    #region Walkers

    public bool CanAcceptWalker => IsOpen && _walkers.Count < _windows.Count;

    public void AcceptWalker(WalkerController walker)
    {
        _walkers.Add(walker);

        RefreshWindows();
    }

    public void WalkerRefused_Crowded()
    {
        _dailyData_NbRefusedWalker++;
    }

    /// <summary>
    /// Charges the walkers whose time is over the current price and lets them go. Returns the money
    /// actually taken; debtPart is the share of it the walkers took on debt. What goes into a loan
    /// is only counted as delayed. Every call is also one occupancy sample of the day.
    /// </summary>
    public int DismissAndChargeWalkers(int timeStamp, out int debtPart)
    {
        int earnedMoney = 0;
        debtPart = 0;

        bool hasDismissed = false;
        for (int i = 0; i < _walkers.Count; i++)
        {
            WalkerController walker = _walkers[i];
            if (walker.ShouldLeaveShop(timeStamp))
            {
                int walkerDebtPart;
                int delayedByLoanPart;
                earnedMoney += walker.Charge(timeStamp, CurrentShopLevelConfig.RevenuePerWalker, out walkerDebtPart, out delayedByLoanPart);
                debtPart += walkerDebtPart;
                _dailyData_AmountDelayedByLoan += delayedByLoanPart;

                walker.LeaveShop();
                _walkers.RemoveAt(i);
                i--;
                hasDismissed = true;
            }
        }

        _dailyData_AmountCharged += earnedMoney;

        float occupancy = (float)_walkers.Count / _windows.Count;
        _dailyData_OccupancySum += occupancy;
        _dailyData_NbOccupancySamples++;
        _dailyData_MaxOccupancy = Mathf.Max(_dailyData_MaxOccupancy, occupancy);

        if (hasDismissed)
        {
            RefreshWindows();
        }

        return earnedMoney;
    }

    #endregion

    #region Daily data

    public int DailyData_AmountCharged => _dailyData_AmountCharged;

    public int DailyData_AmountDelayedByLoan => _dailyData_AmountDelayedByLoan;

    public int DailyData_NbRefusedWalker => _dailyData_NbRefusedWalker;

    /// <summary>
    /// Mean share of the capacity in use over the day, 0..1.
    /// </summary>
    public float DailyData_OccupancyRate =>
        _dailyData_NbOccupancySamples > 0 ? _dailyData_OccupancySum / _dailyData_NbOccupancySamples : 0f;

    /// <summary>
    /// Highest share of the capacity in use during the day, 0..1.
    /// </summary>
    public float DailyData_MaxOccupancy => _dailyData_MaxOccupancy;

    public void ResetDailyData()
    {
        _dailyData_AmountCharged = 0;
        _dailyData_AmountDelayedByLoan = 0;
        _dailyData_NbRefusedWalker = 0;
        _dailyData_OccupancySum = 0;
        _dailyData_NbOccupancySamples = 0;
        _dailyData_MaxOccupancy = 0;
    }

    #endregion

    #region Browser

    public ShopConfig CurrentlyBrowsedShop =>
        _shopConfigs[_shopBrowserUIController.BrowsingIndex];

    public void StartManagingShop()
    {
        _shopBrowserUIController.StartManagingShop(_currentShopConfigIndex, _currentShopLevelIndex);
    }

    public void CancelManagingShop()
    {
        _shopBrowserUIController.CancelManagingShop();
    }

    public void StartBrowsingShopTypes(int nbFreeShop)
    {
        _addShopVisual.ToneDown(true);
        _shopBrowserUIController.StartBrowsingShopTypes(nbFreeShop);
    }

    public void CancelBrowsingShopTypes()
    {
        _shopBrowserUIController.CancelBrowsingShopTypes();
        _addShopVisual.ToneDown(false);
    }

    public void NotifyShopBrowserButtonActionRefused()
    {
        _shopBrowserUIController.NotifyButtonActionRefused();
    }

    public void AttemptInputBrowseShopItem(int itemIndex) =>
        _shopBrowserUIController.AttemptInputBrowseShopItem(itemIndex);

    #endregion

    #region Awaiting action

    public bool IsProposingAwaitingAction => _shopBrowserUIController.IsProposingAwaitingAction;

    public void StartShopBrowserProposingAwaitingAction()
    {
        _shopBrowserUIController.StartProposingAwaitingAction();
    }

    public AwaitingActionBase AwaitingAction { get; private set; }

    public void SetAwaitingAction(AwaitingActionBase awaitingAction)
    {
        AwaitingAction = awaitingAction;
    }

    public void ResetAwaitingAction()
    {
        AwaitingAction = null;
    }

    #endregion

    public void DisplaySelectionVisualizer(bool selected = true)
    {
        if (selected)
        {
            if (InputControlsHelper.GetControllerType() == Rewired.ControllerType.Joystick ||
                InputControlsHelper.GetControllerType() == Rewired.ControllerType.Keyboard)
                _selectionVisualizer.SetActive(true);
        }
        else
        {
            _selectionVisualizer.SetActive(false);
        }
    }

    public InGameElementSelectableType ElementSelectableType => InGameElementSelectableType.Shop;

    public IInGameSelectableBrowser Browser => _shopBrowserUIController;
    public Vector2 Position => transform.position;
}
