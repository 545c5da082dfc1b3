/*
 * Runs one map session of a day/night shop game. Awake loads the selected map config and places
 * shops and influencers from their placeholders. InitGame then rebuilds the state either from the
 * map's starting values or from a saved day, and the player edits shops at night. StartDay
 * switches to AtDay, and FixedUpdate then charges walkers, collects loans, moves walkers and emits
 * new ones until none are left, when EndDay saves and moves on or decides win or lose. The
 * purchase methods and EarnOrLoseMoney share the money fields, and at most one shop at a time
 * holds a deferred purchase paid later by TryPerformAwaitingAction.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class GameController : MonoBehaviour
{
    #region private fields

    /// <summary>
    /// Filled in Awake in the same order as ShopPlaceHolders. SetupGameAtSavedDay and GetPastDay go
    /// through it to restore and snapshot shops by ID.
    /// </summary>
    private List<ShopController> Shops;

    /// <summary>
    /// Filled in Awake from InfluencerPlaceHolders and used, like Shops, for restoring, saving and
    /// restarting.
    /// </summary>
    private List<InfluencerController> Influencers;

    // GameConfigModel
    public MapConfigSO MapConfig { get; private set; }
    public MapEntryConfigSO MapEntryConfig { get; private set; }

    // Game param stats:
    int _totalDaysGoal;
    /// <summary>
    /// Set to -1 in SetupGameAtSavedDay when the map has no money goal. EarnOrLoseMoney then
    /// reports a progress of 1 instead of dividing.
    /// </summary>
    long _totalMoneyGoal;


    // runtime data:
    int _currentDayIndex;
    /// <summary>
    /// Spendable balance: purchases and awaiting actions subtract from it, and EarnOrLoseMoney adds
    /// earnings to it.
    /// </summary>
    long _currentMoney;
    /// <summary>
    /// Cumulative earnings only, since purchases never lower it. It is the value compared with the
    /// money goal and saved as the map's total.
    /// </summary>
    long _currentTotalMoney;
    /// <summary>
    /// Running sum of the debtPart values passed to EarnOrLoseMoney; it only changes when the
    /// paired amount is non-zero.
    /// </summary>
    long _currentTotalDebt;
    /// <summary>
    /// Loan money recovered from walkers during the current day; reset in StartDay and read in
    /// EndDay.
    /// </summary>
    int _dailyData_AmountRecoveredLoan;
    /// <summary>
    /// Free shop credits: while above zero, buying or exchanging a shop uses up one credit instead
    /// of money.
    /// </summary>
    int _currentNbFreeShop;

    // Awaiting actions:
    ShopController _awaitingActionShop;

    // Milestones
    bool _willStopWhenMoneyGoalIsReached;

    // Map state:
    MapStateEnum _mapState;
    /// <summary>
    /// Seconds of fixed time since StartDay. Each step converts it to the integer timestamp that
    /// shops, walkers and emitters all receive.
    /// </summary>
    float _dayElapsedTime = 0;

    // References:
    GameUIController _gameUI;
    GameViewController _gameView;

    #endregion


    #region public properties

    // Map state:
    public MapStateEnum MapState { get { return _mapState; } }

    /// <summary>
    /// Each placeholder creates its own shop in Awake. The list is also used directly to show and
    /// hide stat data and arrows.
    /// </summary>
    public List<ShopPlaceHolderController> ShopPlaceHolders;

    [SerializeField] public List<WalkerEmitterController> WalkerEmitters;

    [SerializeField] public List<WalkerController> Walkers;

    #endregion

    #region MonoBehaviour methods

    /// <summary>
    /// Must resolve the map config before placing shops, because the milestone flag reads MapConfig
    /// and the placed objects are used by the later setup.
    /// </summary>
    private void Awake()
    {
        DebugHelper.Log("starting GameController.Awake");

        _gameUI = this.GetComponent<GameUIController>();
        _gameView = this.GetComponent<GameViewController>();

        DebugHelper.Log("UserDataManager.GameSession_SelectedMapEntryID = " + UserDataManager.GameSession_SelectedMapEntryID);

        // Both configs come from the map entry and map IDs chosen earlier in the session data.
        MapEntryConfig = ScriptableObjectsManager.MapEntryConfigLibrary.GetMapEntry(UserDataManager.GameSession_SelectedMapEntryID);
        MapConfig = ScriptableObjectsManager.MapEntryConfigLibrary.GetMapConfigInMapEntry(MapEntryConfig, UserDataManager.GameSession_SelectedMapID, true);

        DebugHelper.Log((MapConfig == null) ? "MapConfig IS NULL" : "MapConfig is not null");

        // Milestones
        if (!MapConfig.HasMoneyGoal)
        {
            _willStopWhenMoneyGoalIsReached = false;
        }
        else
        {
            // A map that cannot be continued always stops at the goal. For a continuable map, if
            // the saved best total is already 5000 and the goal is 4000, the flag is false and
            // play goes on past the goal.
            _willStopWhenMoneyGoalIsReached = ((!MapConfig.Continuable) || (UserDataManager.GetMapMaxTotalMoney(MapEntryConfig.ID, MapConfig.MapID) < MapConfig.TotalMoneyGoal));
        }

        // place shops:
        Shops = new List<ShopController>();
        // The shop exists only after InstanciateShop, so it must run before sph.Shop is read.
        foreach (ShopPlaceHolderController sph in ShopPlaceHolders)
        {
            sph.InstanciateShop();
            Shops.Add(sph.Shop);
        }


        // place influencer:
        Influencers = new List<InfluencerController>();
        foreach (InfluencerPlaceHolderController iph in InfluencerPlaceHolders)
        {
            iph.InstanciateInfluencer();
            Influencers.Add(iph.Influencer);
        }


        DebugHelper.Log("ending GameController.Awake");

        // The UI is told only after every shop and influencer exists.
        _gameUI.OnGameControllerPlaceHoldersInstantiated();
    }

    public List<InfluencerPlaceHolderController> InfluencerPlaceHolders;

    
    #endregion

    #region Methods

    /// <summary>
    /// Coroutine run at game start and again by AttemptInputRestart. It picks a fresh start or a
    /// resumed day, then waits for full setup before OnGameStart.
    /// </summary>
    public IEnumerator InitGame()
    {
        // Starts from the night view, so the first visible state is before any day.
        _gameView.SetEndOfDay();


        PersistenceManager.SoundManager.CrossfadeMusicTo(
            (MapConfig.OverrideMusic != null)
                ? MapConfig.OverrideMusic
                : MapEntryConfig.Music);

        PersistenceManager.SoundManager.UnMuteAmbientGroup();

        // Drops any deferred purchase left over from a previous run before the state is rebuilt.
        ResetAwaitingActionShop();


        // A different map from the last one played, or none at all, is registered as newly started
        // and begins at the first day.
        if ((UserDataManager.GameSession_LastPlayedMap == null) ||
            (!UserDataManager.GameSession_LastPlayedMap.MapID.Equals(MapConfig.MapID)))
        {
            UserDataManager.StartPlayingANewMap(MapConfig.MapID);

            yield return StartCoroutine(SetupGameAtSavedDay(-1));
        }
        else
        {
            // Only a session that was quit mid-map resumes at its last saved day; otherwise the
            // same map restarts from day one.
            if (UserDataManager.GameSession_HasQuitWhilePlaying)
            {
                // On a quitté la map sur un jour
                // on reprend la dernière partie sur ce jour
                yield return StartCoroutine(SetupGameAtSavedDay(UserDataManager.GameSession_LastPlayedMapLastDayIndex));
            }
            else
            {
                // Soit on a pas encore beaucoupt joué sur cette map, soit on vient de reload une map!

                // on reprend la map au premier jour
                yield return StartCoroutine(SetupGameAtSavedDay(-1));
            }
        }


        _gameUI.OnGameStart();
    }

    /// <summary>
    /// A savedDayIndex of -1 starts from the config's starting money and free shops. Any other
    /// value loads that saved day and reopens its shops and influencers. Example: a savedDayIndex
    /// of 2 sets _currentDayIndex to 3, which the UI shows as day 4.
    /// </summary>
    private IEnumerator SetupGameAtSavedDay(int savedDayIndex)
    {
        _totalDaysGoal = MapConfig.TotalDaysGoal;

        if (MapConfig.HasMoneyGoal)
        {
            _totalMoneyGoal = MapConfig.TotalMoneyGoal;
        }
        else
        {
            _totalMoneyGoal = -1;
        }


        // Reset Walker Emitters:
        foreach (WalkerEmitterController emitter in WalkerEmitters)
        {
            emitter.ResetPercentIndicator();
            emitter.HideDetailsAndTrailIfAny();
        }


        // -1 is the marker for a fresh start with no saved day.
        if (savedDayIndex == -1)
        {
            _currentDayIndex = 0; // NB: Démarre le jeu à 1, et non plus à 0 ==> first gameplay day NOT editable.

            _currentMoney = MapConfig.StartingMoney;
            _currentNbFreeShop = MapConfig.StartingNbFreeShop;

            _currentTotalMoney = 0;
            _currentTotalDebt = 0;
        }
        else
        {
            // Totals and free-shop count come from the saved record, not from the config.
            MapDayModel day = UserDataManager.GetLastPlayedMapDayAtIndex(savedDayIndex);

            _currentDayIndex = savedDayIndex + 1; // +1 car la sauvegarde contient l'état de la map au début du jour suivant

            _currentMoney = day.CurrentMoney;
            _currentTotalMoney = day.CurrentTotalMoney;
            _currentTotalDebt = day.CurrentTotalDebt;
            _currentNbFreeShop = day.CurrentNbFreeShop;


            if (day.Shops != null)
            {
                foreach (ShopModel shop in day.Shops)
                {
                    // A saved shop whose ID matches no shop is skipped. SingleOrDefault throws if
                    // two shops share an ID.
                    ShopController sc = Shops.SingleOrDefault(e => e.ID == shop.ShopID);
                    if (sc != null)
                    {
                        sc.OpenShop(shop.ShopType);
                        // Upgrades are replayed one step at a time on top of the base shop. A
                        // saved UpgradeLevel of 2 means OpenShop followed by two UpgradeShop
                        // calls.
                        for (int i = 0; i < shop.UpgradeLevel; i++)
                        {
                            sc.UpgradeShop();
                        }
                    }
                }
            }

            if (day.Influencers != null)
            {
                foreach (InfluencerModel inf in day.Influencers)
                {
                    InfluencerController ic = Influencers.SingleOrDefault(e => e.ID == inf.InfluencerID);
                    if (ic != null)
                    {
                        ic.OpenInfluencer(inf.InfluencerType);
                    }
                }
            }

        }

        // waitfor init game view
        Coroutine gameViewSetupCoroutine = StartCoroutine(_gameView.SetupGame());


        // The state is night while the view setup coroutine runs in parallel, so FixedUpdate does
        // nothing yet.
        _mapState = MapStateEnum.AtNight;

        // wait for end of frame: to let shop objects build their colliders (otherwise on the first game, walkers pass through shops and don't stop) :
        yield return new WaitForEndOfFrame();

        // UI setup happens after that frame. The day index shown is one more than the internal
        // zero-based index.
        _gameUI.SetupGame(_currentMoney, _currentTotalMoney, _currentNbFreeShop, _totalMoneyGoal,
            _currentDayIndex + 1 /* NB: Démarre le jeu à 1 */, _totalDaysGoal, MapEntryConfig.Title);

        // InitGame resumes, and calls OnGameStart, only after the view setup has finished.
        yield return gameViewSetupCoroutine;
    }


    /// <summary>
    /// Only runs the simulation during the day and while the UI is not paused. Each step goes in
    /// order: shops charge, walkers pay loans and move, emitters emit, then the end of the day and
    /// the money goal are checked.
    /// </summary>
    void FixedUpdate()
    {
        if (_mapState == MapStateEnum.AtDay && !_gameUI.GameIsPaused)
        {
            _dayElapsedTime += Time.fixedDeltaTime;
            // The same timestamp is passed to every shop, walker and emitter for this step.
            int currentTimeStamp = DateTimeHelper.FixedToIntTimeStampConverter(_dayElapsedTime);

            // shops
            foreach (ShopController shop in Shops)
            {
                if (shop.IsOpen)
                {
                    int debtPart;
                    // The earned amount and its debt part are applied together, so the totals stay
                    // paired.
                    int earnedMoney = shop.DismissAndChargeWalkers(currentTimeStamp, out debtPart);

                    EarnOrLoseMoney(earnedMoney, debtPart);
                }
            }

            // walkers
            for (int i = 0; i <= WalkerPool.Current.MaxInUseIndex; i++)
            {
                // Walks the pool slots up to MaxInUseIndex inclusive and skips the ones that are
                // not in use.
                if (WalkerPool.Current.Walkers[i].IsInUse)
                {
                    // Loan
                    int debtPart;
                    int recoveredLoan = WalkerPool.Current.Walkers[i].PayDueLoan(currentTimeStamp, out debtPart);

                    // Kept separately from shop income so that EndDay can report the day's loan
                    // profit.
                    _dailyData_AmountRecoveredLoan += recoveredLoan;

                    EarnOrLoseMoney(recoveredLoan, debtPart);

                    // Walking
                    WalkerPool.Current.Walkers[i].MoveAlong(currentTimeStamp);
                }
            }

            // walker emitters
            foreach (WalkerEmitterController emitter in WalkerEmitters)
            {
                // Emitters with nothing left to send are skipped.
                if (!emitter.IsEmpty)
                {
                    emitter.CheckForWalkerEmission(currentTimeStamp);
                }
            }

            // End of day detection:
            bool endOfDay = false;

            // A MaxInUseIndex below 0 means no walker is in use. The day still ends only when
            // every emitter is also empty.
            if (WalkerPool.Current.MaxInUseIndex < 0)
            {
                //Bouclage sur les walkers ici, pour détecter qu'il n'y a plus de walker !
                endOfDay = true;

                foreach (WalkerEmitterController emitter in WalkerEmitters)
                {
                    if (!emitter.IsEmpty)
                    {
                        endOfDay = false;
                        break;
                    }
                }

                if (endOfDay)
                {
                    EndDay();
                }
            }

            // The money goal is not checked on the step that ended the day, because EndDay has
            // already decided the outcome.
            if (!endOfDay)
            {
                // Detect if we reached Money Goal in the middle of the day:
                if (_willStopWhenMoneyGoalIsReached && _currentTotalMoney >= _totalMoneyGoal)
                {
                    PlayerDoWin(false);
                }
            }
        }
    }

    /// <summary>
    /// Resets each shop's daily data and the clock, starts every emitter at timestamp 0 for the
    /// current day index, then switches to AtDay so FixedUpdate begins simulating.
    /// </summary>
    void StartDay()
    {
        // Reset daily detail:
        foreach (ShopPlaceHolderController sph in ShopPlaceHolders)
        {
            // Hides the previous day's stat capsules over 0.2 seconds before their daily data is
            // cleared.
            sph.AnimateHideStatData(0.2f);
            sph.Shop.ResetDailyData();
        }

        // Must be cleared here, because FixedUpdate only ever adds to it.
        _dailyData_AmountRecoveredLoan = 0;

        _dayElapsedTime = 0;
        int currentTimeStamp = DateTimeHelper.FixedToIntTimeStampConverter(_dayElapsedTime);


        if (WalkerEmitters != null)
        {
            if (WalkerEmitters.Count > 0)
            {
                foreach (WalkerEmitterController emitter in WalkerEmitters)
                {
                    emitter.StartDay(_currentDayIndex, currentTimeStamp);
                }
            }
        }


        _mapState = MapStateEnum.AtDay;
        _gameView.PlayStartDayAnimation();

        _gameUI.OnGameControllerStartingDay();
    }

    void EndDay()
    {
        _mapState = MapStateEnum.AtNight;

        // Indices run from zero. With _totalDaysGoal at 5, days 0 to 3 take this branch and day 4
        // goes on to decide win or lose.
        if (_currentDayIndex < _totalDaysGoal - 1)
        {
            //This is not the last day:
            foreach (WalkerEmitterController emitter in WalkerEmitters)
            {
                emitter.ResetPercentIndicator();
            }

            // Money charged by the shops and money they let walkers pay later through loans, both
            // over this day.
            int amountEarned = Shops.Sum(e => e.DailyData_AmountCharged);
            int amountDelayed = Shops.Sum(e => e.DailyData_AmountDelayedByLoan);
            // Example: 30 delayed by shops and 50 recovered from walkers gives a loan profit of
            // 20. With 100 charged, amountMade is 150.
            int dailyLoanProfit = _dailyData_AmountRecoveredLoan - amountDelayed;

            int amountMade = amountEarned + _dailyData_AmountRecoveredLoan;

            // Read before UpdateSavedGame, so the UI compares against the best total from before
            // this day was saved.
            long previouslyLastDayBestTotalMoney =
                UserDataManager.GetMapBestTotalMoneyAtIndex(MapEntryConfig.ID, MapConfig.MapID, _currentDayIndex);

            _gameUI.OnGameControllerEndingDay(_currentDayIndex, _currentTotalMoney, amountMade,
                previouslyLastDayBestTotalMoney, dailyLoanProfit);

            // Saved before the index is incremented, because GetPastDay records the current index
            // plus 1.
            UserDataManager.UpdateSavedGame(MapEntryConfig.ID, MapConfig.MapID, GetPastDay(),
                false); // isEndOfGame = false because this is not the last day of the map.
            _gameView.PlayEndDayAnimation();
            // Moves to the next day; the next StartDay passes this new index to the emitters.
            _currentDayIndex++;
        }
        else
        {
            // Detects Win or lose condition:
            if (MapConfig.HasMoneyGoal && _currentTotalMoney < _totalMoneyGoal)
            {
                // Lose!
                PlayerDoLose();
            }
            else
            {
                // A win is reached both when the map has no money goal and when the goal is met on
                // the last day.
                PlayerDoWin(true);
            }
        }
    }

    private void PlayerDoLose()
    {
        // Read before the save, so the UI can compare the final total with the earlier best.
        long previousMaxMoney = UserDataManager.GetMapMaxTotalMoney(MapEntryConfig.ID, MapConfig.MapID);
        UserDataManager.UpdateSavedGame(MapEntryConfig.ID, MapConfig.MapID, GetPastDay(), true);

        // Will take care of animating CapsuleUI, and display "Share Result" popup when needed.
        StartCoroutine(
            _gameUI.DoOnGameControllerEndOfGameLost(previousMaxMoney, _currentTotalMoney,
                _totalMoneyGoal)
        );
    }

    /// <summary>
    /// Snapshots only the open shops, with their type and level, and the open influencers. Closed
    /// ones are left out and stay closed on restore.
    /// </summary>
    private MapDayModel GetPastDay()
    {
        List<ShopModel> mapShops = new List<ShopModel>();
        foreach (ShopController shopController in Shops)
        {
            if (shopController.IsOpen)
            {
                mapShops.Add(new ShopModel(
                    shopController.ID,
                    shopController.ShopType,
                    shopController.ShopLevel
                    ));
            }
        }


        List<InfluencerModel> mapInfluencers = new List<InfluencerModel>();
        foreach (InfluencerController influencerController in Influencers)
        {
            if (influencerController.IsOpen)
            {
                mapInfluencers.Add(new InfluencerModel(
                    influencerController.ID,
                    influencerController.InfluencerType
                ));
            }
        }


        // save state:
        return new MapDayModel(
            _currentDayIndex + 1, // L'index enregistré dans la sauvegarde est le jour+1 pour matcher l'affichage (non editable)
            _currentMoney, _currentTotalMoney, _currentTotalDebt,
            _currentNbFreeShop, mapShops, mapInfluencers);
    }

    /// <summary>
    /// A zero amount is ignored entirely, including its debtPart. Example: a total of 750 against a
    /// goal of 1000 sends a progress of 0.75 to the UI; with a goal of -1 it sends 1.
    /// </summary>
    private void EarnOrLoseMoney(int amount, int debtPart)
    {
        if (amount != 0)
        {
            _currentMoney += amount;
            _currentTotalMoney += amount;
            _currentTotalDebt += debtPart;

            _gameUI.OnGameControllerUpdateTotalMoneyAmount(
                _currentMoney,
                _currentTotalMoney,
                (_totalMoneyGoal > 0) ? ((float) _currentTotalMoney / (float) _totalMoneyGoal) : 1
                );
        }
    }


    /// <summary>
    /// isEndOfGame is true after the last day and false when the money goal is reached mid-day. The
    /// mid-day path saves and offers to chain to the next milestone, and both paths can complete
    /// the map's achievement.
    /// </summary>
    private void PlayerDoWin(bool isEndOfGame)
    {
        if (isEndOfGame)
        {
            // Report score to leaderboard if needed:
            LeaderboardSO leaderboard = null;
            if (MapConfig.HasLeaderboard)
            {
                leaderboard = MapConfig.Leaderboard;
                // The score is reported as an int, so the long total is narrowed.
                PersistenceManager.LeaderboardManager.ReportScore((int) _currentTotalMoney, leaderboard);
            }

            // Switching to night and stopping the emitters halts the simulation in FixedUpdate.
            _mapState = MapStateEnum.AtNight;
            foreach (WalkerEmitterController emitter in WalkerEmitters)
            {
                emitter.StopEmission();
            }

            // Read before the final save, for the same comparison as in PlayerDoLose.
            long previousMaxMoney = UserDataManager.GetMapMaxTotalMoney(MapEntryConfig.ID, MapConfig.MapID);
            UserDataManager.UpdateSavedGame(MapEntryConfig.ID, MapConfig.MapID, GetPastDay(), true);

            // Will (eventually) look for a Leaderboard
            StartCoroutine(
                _gameUI.DoOnGameControllerEndOfGameWon(
                    leaderboard,
                    previousMaxMoney, _currentTotalMoney, _totalMoneyGoal)
            );

        }
        else
        {
            // The state stays AtDay on this path; what happens next is left to the UI coroutine
            // and to AttemptInputChainToNextMilestone or AttemptInputContinueThisMilestone.
            UserDataManager.UpdateSavedGame(MapEntryConfig.ID, MapConfig.MapID, GetPastDay(), true); // isEndOfGame = true because Game cannot be continued after a win.

            // Chaining is offered only when the map has a chain type and the entry provides a next
            // milestone map; otherwise None and null are passed.
            var nextMapConfig = MapEntryConfig.GetNextMilestonedMapConfig(MapConfig.MapID);
            if (MapConfig.ChainType != MapChainingEnum.None && nextMapConfig != null)
            {
                StartCoroutine(_gameUI.DoOnGameControllerMoneyGoalIsReached(MapConfig.ChainType, nextMapConfig));
            }
            else
            {
                StartCoroutine(_gameUI.DoOnGameControllerMoneyGoalIsReached(MapChainingEnum.None, null));
            }
        }

        // Runs for both end-of-game and mid-day wins.
        if (MapConfig.Achievement != AchievementEnum.NONE)
        {
            PersistenceManager.AchievementManager.CompleteAchievement(MapConfig.Achievement);
        }
    }

    #region Shops methods

    /// <summary>
    /// Reopening the editor on the shop that holds the deferred purchase cancels that purchase
    /// first.
    /// </summary>
    public void StartEditingShop(ShopController shop)
    {
        if (_awaitingActionShop != null && _awaitingActionShop.ID == shop.ID)
        {
            ResetAwaitingActionShop();
        }


        if (shop.IsOpen)
        {
            // Show shop type, level, and details (path color list and value, occupancy)
            shop.StartManagingShop();
        }
        else
        {
            // The free-shop count is passed to the browser along with the shop types.
            shop.StartBrowsingShopTypes(_currentNbFreeShop);
        }

        _gameUI.OnGameControllerStartEditingShop(shop);
    }

    public void StopEditingShop(ShopController shop)
    {
        if (shop.IsOpen)
        {
            // Hide the shop details (UpgradeShopLevel etc...)
            shop.CancelManagingShop();
        }
        else
        {
            shop.CancelBrowsingShopTypes();
        }

        _gameUI.OnGameControllerStopEditingShop();
    }

    public void AttemptInputBrowseShopItem(ShopController shop, int itemIndex)
    {
        shop.AttemptInputBrowseShopItem(itemIndex);

        _gameUI.OnGameControllerBrowseItem();
    }

    /// <summary>
    /// Always prices the browsed type at its first level config. If it is affordable, one free
    /// credit is used, or money if none is left, and the shop opens now. If it is not, and awaiting
    /// actions are allowed, the first press only proposes deferring and a second press records the
    /// deferred purchase.
    /// </summary>
    public void AttemptInputBuyShop(ShopController shop)
    {
        ShopConfig currentlyBrowsedShopConfigValue = shop.CurrentlyBrowsedShop;

        if (CanBuyShop(currentlyBrowsedShopConfigValue.ShopLevelConfigs[0]))
        {
            if (_currentNbFreeShop > 0)
            {
                _currentNbFreeShop--;
                _gameUI.OnGameControllerUpdateCurrentFreeShopAmount(_currentNbFreeShop);
            }
            else
            {
                _currentMoney -= currentlyBrowsedShopConfigValue.ShopLevelConfigs[0].BuyingCost;
                _gameUI.OnGameControllerUpdateCurrentMoneyAmount(_currentMoney);
            }

            // No await: buy now!
            StopEditingShop(shop);
            // The editor is closed before the shop opens, so it closes in its browsing state.
            shop.OpenShop(currentlyBrowsedShopConfigValue.ShopType);

            _gameUI.OnGameControllerBuyShop();
        }
        else
        {
            if (MapConfig.AllowAwaitingAction)
            {
                if (shop.IsProposingAwaitingAction)
                {
                    // Add To awaiting action:
                    AwaitingActionBase awaitingAction =
                        new AwaitingActionBuyShop(shop, currentlyBrowsedShopConfigValue.ShopLevelConfigs[0].BuyingCost,
                            currentlyBrowsedShopConfigValue.ShopType);
                    StopEditingShop(shop);
                    SetAwaitingActionShop(shop, awaitingAction);
                }
                else
                {
                    shop.StartShopBrowserProposingAwaitingAction();
                    _gameUI.OnGameControllerStartProposingAwaitingAction();
                }
            }
            else
            {
                shop.NotifyShopBrowserButtonActionRefused();
                _gameUI.OnGameControllerNotifyNotEnoughMoney();
            }
        }
    }

    /// <summary>
    /// A null next level means no further upgrade exists, which gives a refusal with a negative
    /// sound. Upgrades never use free shop credits.
    /// </summary>
    public void AttemptInputUpgradeShop(ShopController shop)
    {
        ShopLevelConfig shopLevelConfig = shop.NextUpgradeLevelConfig;

        if (shopLevelConfig != null)
        {
            if (CanUpgradeShop(shopLevelConfig))
            {
                // Paid from money only, with no free-credit branch as in buying.
                _currentMoney -= shopLevelConfig.BuyingCost;
                _gameUI.OnGameControllerUpdateCurrentMoneyAmount(_currentMoney);

                // . perform Shop Upgrade
                StopEditingShop(shop);
                shop.UpgradeShop();
            }
            else
            {
                if (MapConfig.AllowAwaitingAction)
                {
                    if (shop.IsProposingAwaitingAction)
                    {
                        // Add To awaiting action:
                        AwaitingActionBase awaitingAction = new AwaitingActionUpgradeShop(shop,
                            shopLevelConfig.BuyingCost);
                        StopEditingShop(shop);
                        SetAwaitingActionShop(shop, awaitingAction);
                    }
                    else
                    {
                        shop.StartShopBrowserProposingAwaitingAction();
                        _gameUI.OnGameControllerStartProposingAwaitingAction();
                    }
                }
                else
                {
                    shop.NotifyShopBrowserButtonActionRefused();
                    _gameUI.OnGameControllerNotifyNotEnoughMoney();
                }
            }
        }
        else
        {
            shop.NotifyShopBrowserButtonActionRefused();
            PersistenceManager.SoundManager.PlayNegativeSound();
        }
    }


    /// <summary>
    /// Follows the same payment and awaiting-action rules as AttemptInputBuyShop, but swaps the
    /// shop's type with ExchangeShop and does not send the buy notification.
    /// </summary>
    public void AttemptInputExchangeShop(ShopController shop)
    {
        ShopConfig currentlyBrowsedShopConfigValue = shop.CurrentlyBrowsedShop;

        if (CanBuyShop(currentlyBrowsedShopConfigValue.ShopLevelConfigs[0]))
        {
            if (_currentNbFreeShop > 0)
            {
                _currentNbFreeShop--;
                _gameUI.OnGameControllerUpdateCurrentFreeShopAmount(_currentNbFreeShop);
            }
            else
            {
                _currentMoney -= currentlyBrowsedShopConfigValue.ShopLevelConfigs[0].BuyingCost;
                _gameUI.OnGameControllerUpdateCurrentMoneyAmount(_currentMoney);
            }

            // No await: Exchange now!
            StopEditingShop(shop);
            shop.ExchangeShop(currentlyBrowsedShopConfigValue.ShopType);
        }
        else
        {
            if (MapConfig.AllowAwaitingAction)
            {
                if (shop.IsProposingAwaitingAction)
                {
                    // Add To awaiting action:
                    AwaitingActionBase awaitingAction =
                        new AwaitingActionExchangeShop(shop,
                            currentlyBrowsedShopConfigValue.ShopLevelConfigs[0].BuyingCost,
                            currentlyBrowsedShopConfigValue.ShopType);
                    StopEditingShop(shop);
                    SetAwaitingActionShop(shop, awaitingAction);
                }
                else
                {
                    shop.StartShopBrowserProposingAwaitingAction();
                    _gameUI.OnGameControllerStartProposingAwaitingAction();
                }
            }
            else
            {
                shop.NotifyShopBrowserButtonActionRefused();
                _gameUI.OnGameControllerNotifyNotEnoughMoney();
            }
        }
    }

    #endregion



    #region Influencer

    /// <summary>
    /// Influencers follow the shop editing flow but have no free credits and no awaiting actions.
    /// </summary>
    public void StartEditingInfluencer(InfluencerController influencer)
    {
        if (influencer.IsOpen)
        {
            influencer.StartManagingInfluencer();
        }
        else
        {
            influencer.StartBrowsingInfluencerTypes();
        }

        _gameUI.OnGameControllerStartEditingInfluencer(influencer);
    }

    public void StopEditingInfluencer(InfluencerController influencer)
    {
        if (influencer.IsOpen)
        {
            influencer.CancelManagingInfluencer();
        }
        else
        {
            influencer.CancelBrowsingInfluencerTypes();
        }

        _gameUI.OnGameControllerStopEditingInfluencer();
    }

    public void AttemptInputBrowseInfluencerItem(InfluencerController influencer, int itemIndex)
    {
        influencer.AttemptInputBrowseInfluencerItem(itemIndex);

        _gameUI.OnGameControllerBrowseItem();
    }

    public void AttemptInputBuyInfluencer(InfluencerController influencer)
    {
        InfluencerConfig currentlyBrowsedInfluencerConfigValue = influencer.CurrentlyBrowsedInfluencer;

        // The full cost is always paid in money; when money is short the purchase is refused
        // outright.
        if (CanBuyInfluencer(currentlyBrowsedInfluencerConfigValue))
        {
            _currentMoney -= currentlyBrowsedInfluencerConfigValue.BuyingCost;
            _gameUI.OnGameControllerUpdateCurrentMoneyAmount(_currentMoney);

            // No await: buy now!
            StopEditingInfluencer(influencer);
            influencer.OpenInfluencer(currentlyBrowsedInfluencerConfigValue.InfluencerType);

            _gameUI.OnGameControllerBuyInfluencer();
        }
        else
        {
            influencer.NotifyInfluencerBrowserButtonActionRefused();
            _gameUI.OnGameControllerNotifyNotEnoughMoney();
        }
    }

    public void AttemptInputExchangeInfluencer(InfluencerController influencer)
    {
        InfluencerConfig currentlyBrowsedInfluencerConfigValue = influencer.CurrentlyBrowsedInfluencer;

        if (CanBuyInfluencer(currentlyBrowsedInfluencerConfigValue))
        {
            _currentMoney -= currentlyBrowsedInfluencerConfigValue.BuyingCost;
            _gameUI.OnGameControllerUpdateCurrentMoneyAmount(_currentMoney);

            // No await: Exchange now!
            StopEditingInfluencer(influencer);
            influencer.ExchangeInfluencer(currentlyBrowsedInfluencerConfigValue.InfluencerType);
        }
        else
        {
            influencer.NotifyInfluencerBrowserButtonActionRefused();
            _gameUI.OnGameControllerNotifyNotEnoughMoney();
        }
    }

    /// <returns><c>true</c> if destruction is validated, <c>false</c> otherwise.</returns>
    public bool AttemptInputDestroyInfluencer(InfluencerController influencer)
    {
        // Always succeeds without refunding; the editor is closed before the influencer is closed.
        StopEditingInfluencer(influencer);
        influencer.CloseInfluencer();
        return true;
    }

    #endregion


    /// <summary>
    /// A day can only start when at least one shop is open; otherwise the placeholder arrows point
    /// the player to where shops can go.
    /// </summary>
    public void AttemptInputStartDay()
    {
        if (Shops.Exists(e => e.IsOpen))
        {
            // Start day
            PersistenceManager.SoundManager.PlayPlaySound(0);
            StartDay();
        }
        else
        {
            // Does nothing and play negative sound
            PersistenceManager.SoundManager.PlayNegativeSound();
            DisplayShopPlaceHolderArrows();
        }
    }

    /// <summary>
    /// Replaces the map config in place, keeping the current money, day and shops. The returned
    /// progress is measured against the new goal: a total of 1500 and a new goal of 3000 return
    /// 0.5.
    /// </summary>
    public float AttemptInputChainToNextMilestone(MapConfigSO nextMapConfig)
    {
        // set new Map Config:
        this.MapConfig = nextMapConfig;

        // reload scriptble objects state:
        this._totalDaysGoal = MapConfig.TotalDaysGoal;
        _totalMoneyGoal = MapConfig.TotalMoneyGoal;

        // return current progress value
        var currentprogressValue = (float) _currentTotalMoney / (float) _totalMoneyGoal;

        // Set new Map Config to UserDataManager:
        UserDataManager.StartPlayingNextMilestone(MapConfig.MapID);


        return currentprogressValue;
    }

    /// <summary>
    /// Clearing the flag lets the current day keep running past the goal without further mid-day
    /// stops.
    /// </summary>
    public void AttemptInputContinueThisMilestone()
    {
        // nothing to do: the game is already in a state where the game continues automatically...
        this._willStopWhenMoneyGoalIsReached = false;
    }


    #region Shop Place Holders Arrow


    /// <summary>
    /// Every placeholder gets the same delay and duration, 4.2 seconds by default.
    /// </summary>
    public void DisplayShopPlaceHolderArrows(float delay = 0, float duration = 4.2f)
    {
        foreach (ShopPlaceHolderController sph in ShopPlaceHolders)
        {
            sph.AnimateDisplayArrow(delay, duration);
        }
    }

    public void ResetAndHideShopPlaceHolderArrows()
    {
        foreach (ShopPlaceHolderController sph in ShopPlaceHolders)
        {
            sph.ResetAndHideArrow();
        }
    }

    #endregion

    #region Game

    /// <summary>
    /// Stops the simulation, saves the requested day index, stops the emitters, closes every open
    /// shop and influencer and resets all walkers in use. InitGame then rebuilds from the saved
    /// session state.
    /// </summary>
    public void AttemptInputRestart(int dayIndex)
    {
        _mapState = MapStateEnum.AtNight;
        _gameView.SetEndOfDay();
        _gameView.ResetCamera();

        UserDataManager.UpdateLastReloadedDayIndex(dayIndex);

        // Hide shop data
        foreach (ShopPlaceHolderController sph in ShopPlaceHolders)
        {
            sph.ResetAndHideStatData();
        }

        foreach (WalkerEmitterController emitterController in WalkerEmitters)
        {
            emitterController.StopEmission();
        }

        foreach (ShopController shopController in Shops)
        {
            if (shopController.IsOpen)
            {
                shopController.CloseShop();
            }
        }

        foreach (InfluencerController influencer in Influencers)
        {
            if(influencer.IsOpen)
            {
                influencer.CloseInfluencer();
            }
            // Walkers are detached from every influencer, open or not.
            influencer.ResetAndDetachAllWalkers();
        }

        // Walkers are reset last, after shops and influencers no longer hold them.
        for (int i = 0; i <= WalkerPool.Current.MaxInUseIndex; i++)
        {
            if (WalkerPool.Current.Walkers[i].IsInUse)
            {
                WalkerPool.Current.Walkers[i].StopWalkingAndReset();
            }
        }


        StartCoroutine(InitGame());
    }

    #endregion

    #region Walker emitter

    public void AttemptInputDisplayWalkerEmitterDetails(WalkerEmitterController we)
    {
        // Emitter details can only be toggled at night; during the day a negative sound plays
        // instead.
        if (_mapState == MapStateEnum.AtNight)
        {
            we.ToggleDisplayDetails(_currentDayIndex);
        }
        else
        {
            PersistenceManager.SoundManager.PlayNegativeSound();
        }
    }

    #endregion

    #region StatDataCapsule

    public void AttemptInputDisplayShopDailyData(CapsuleToggleType capsuleToggleType)
    {
        foreach (ShopPlaceHolderController sph in ShopPlaceHolders)
        {
            if (sph.Shop.IsOpen)
            {
                // The money shown includes the amount delayed by loans, not only what was charged.
                int moneyValue = sph.Shop.DailyData_AmountCharged + sph.Shop.DailyData_AmountDelayedByLoan;
                float occupancyRate = sph.Shop.DailyData_OccupancyRate;
                if (occupancyRate <= 0 && sph.Shop.DailyData_MaxOccupancy > 0)
                {
                    // Example: a rate of 0 with a MaxOccupancy of 6 becomes 3.
                    occupancyRate = sph.Shop.DailyData_MaxOccupancy /
                                    2f; // prevent arc arrow from pointing on the very left end.
                }

                StartCoroutine(
                    sph.DoAnimateDisplayStatData(
                        capsuleToggleType,
                        moneyValue.ToString(),
                        sph.Shop.DailyData_NbRefusedWalker,
                        occupancyRate
                    )
                );
            }
            else
            {
                sph.ResetAndHideStatData();
            }
        }
    }

    public void AttemptInputToggleShopDailyData(CapsuleToggleType capsuleToggleType)
    {
        foreach (ShopPlaceHolderController sph in ShopPlaceHolders)
        {
            if (sph.Shop.IsOpen)
            {
                // Closed shops have their capsule hidden, so only open shops switch type.
                sph.ToggleStatDataType(capsuleToggleType);
            }
            else
            {
                sph.ResetAndHideStatData();
            }
        }
    }

    void AnimateHideStatData()
    {
        foreach (ShopPlaceHolderController sph in ShopPlaceHolders)
        {
            sph.AnimateHideStatData(0.2f);
        }
    }

    #endregion

    #region awaiting action

    /// <summary>
    /// Pays and applies the single deferred purchase only when its full cost fits in current money.
    /// Example: a cost of 200 with 150 in hand returns false and keeps the purchase pending.
    /// </summary>
    public bool TryPerformAwaitingAction()
    {
        bool couldMakeIt = false;
        if (_awaitingActionShop != null)
        {
            int totalCost = _awaitingActionShop.AwaitingAction.Cost;
            if (totalCost <= _currentMoney)
            {
                // Substract cost:
                _currentMoney -= totalCost;
                _gameUI.OnGameControllerUpdateCurrentMoneyAmount(_currentMoney);

                // Perform Awaiting action:
                switch (_awaitingActionShop.AwaitingAction.ActionType)
                {
                    case AwaitingActionTypeEnum.Buy:
                        // A deferred buy opens the shop with the type stored when the purchase was
                        // recorded.
                        _awaitingActionShop.OpenShop(_awaitingActionShop.AwaitingAction.ShopType);
                        break;
                    case AwaitingActionTypeEnum.Upgrade:
                        // A deferred upgrade applies the shop's next level.
                        _awaitingActionShop.UpgradeShop();
                        break;
                    case AwaitingActionTypeEnum.Exchange:
                        // A deferred exchange swaps to the stored type.
                        _awaitingActionShop.ExchangeShop(_awaitingActionShop.AwaitingAction.ShopType);
                        break;
                }

                // Reset:
                ResetAwaitingActionShop();

                // The success sound plays only after the purchase and its reset have both
                // completed.
                couldMakeIt = true;
            }
        }

        if (couldMakeIt)
        {
            PersistenceManager.SoundManager.PlayPerformAwaitingActionSound();
        }

        return couldMakeIt;
    }

    private void SetAwaitingActionShop(ShopController shop, AwaitingActionBase awaitingAction)
    {
        // Clears any earlier deferred purchase on another shop, so only one is ever pending.
        ResetAwaitingActionShop();

        shop.SetAwaitingAction(awaitingAction);
        _awaitingActionShop = shop;

        _gameUI.OnGameControllerAddAwaitingAction(awaitingAction);
        PersistenceManager.SoundManager.PlayAddAwaitingActionSound();
    }

    private void ResetAwaitingActionShop()
    {
        if (_awaitingActionShop != null)
        {
            // Both the shop and the UI are cleared, so no pending purchase shows after a reset.
            _awaitingActionShop.ResetAwaitingAction();

            _awaitingActionShop = null;

            _gameUI.OnGameControllerResetAwaitingAction();
        }
    }

    #endregion

    #region CanBuy

    private bool CanBuyInfluencer(InfluencerConfig influencerConfig)
    {
        return (influencerConfig.BuyingCost <= _currentMoney);
    }

    /// <summary>
    /// Any free credit makes a shop affordable whatever its cost.
    /// </summary>
    private bool CanBuyShop(ShopLevelConfig shopLevelConfig)
    {
        return (_currentNbFreeShop > 0 || shopLevelConfig.BuyingCost <= _currentMoney);
    }

    private bool CanUpgradeShop(ShopLevelConfig nextLevelConfig)
    {
        // A null config, meaning no next level, counts as not affordable.
        return (nextLevelConfig != null && nextLevelConfig.BuyingCost <= _currentMoney);
    }

    #endregion

    #region Camera

    public void AttemptZoomCamera(float offset, float speed)
    {
        _gameView.ZoomCamera(offset, speed);
    }

    /// <returns><c>true</c> if reached limit.</returns>
    public bool AttemptPanCamera(Vector3 offsetPosition, float speed)
    {
        // The result comes straight from the view's pan call.
        return _gameView.PanCamera(offsetPosition, speed);
    }

    public void RepanCameraInsideBounds()
    {
        _gameView.RepanCameraInsideBounds();
    }


    public void StopAnyViewSounds()
    {
        _gameView.StopAnySounds();
    }

    /// <summary>
    /// Reset camera position from user action. Method can be extended later, for example if Camera is a Flip Book instead of an UIPanel.
    /// </summary>
    public void AttemptResetCamera()
    {
        _gameView.ResetCamera();
    }

    #endregion

    #endregion
}
