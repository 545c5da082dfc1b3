/*
 * Drives whole map scenes through typed commands, namely taps at world points, clicks and presses
 * of named controls, and waits in seconds, then reads results back from the live scene by object
 * name, from the controllers and from UserDataManager. A run either starts fresh through NewRun,
 * which boots, selects an E1 map as the menu does and loads its scene, or resumes a saved day
 * through Resume, which builds a day at index 1 from Shops and an optional influencer. The Jobs
 * tests follow the player through buying, upgrading, exchanging, influencers, playing a day and
 * moving the camera; several Rules tests call walker and shop methods directly on pooled walkers.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DG.DeAudio;
using StandIn;
using TMPro;
using UnityEngine;
using Xunit;

namespace Game.Tests {
    using static GameRun;

    /// <summary>The map scenes: setting a map up and playing its days (taps at the points of host/Scenes/MapScene.cs).</summary>
    public class MapTests {
        // Taps: shop placeholders at (-3, 1) and (3, 1), their items 3.4 and 2.4 above them in rows of
        // three from x - 1, their action button 1.4 above; the influencer at (1, -3), its items at
        // x + 2, + 3, + 4 and y + 0.5, its action button at (+3, -0.5); the emitter at (-8, -1).
        private const string Shop1 = "tap -3 1", Shop2 = "tap 3 1", Influencer = "tap 1 -3", Emitter = "tap -8 -1";

        private static string Item(int shop, int index) {
            // Items run in rows of three from the shop's x - 1: indexes 0 to 2 on the upper row
            // and 3 to 5 on the lower; for shop 2 and index 4, x = 3 + 1 - 1 = 3 at y 3.4.
            int x = (shop == 1 ? -3 : 3) + index % 3 - 1;
            return "tap " + x + (index < 3 ? " 4.4" : " 3.4");
        }

        private static string Action(int shop) {
            return shop == 1 ? "tap -3 2.4" : "tap 3 2.4";
        }

        private const string InfluencerAction = "tap 4 -3.5";

        private static string InfluencerItem(int index) {
            return "tap " + (3 + index) + " -2.5";
        }

        //## Helpers

        /// <summary>A first launch, then a new run of the E1 map at index: selected and loaded as the menu does, and by default its tutorial's intro played (it holds shop editing till then).</summary>
        private static GameRun NewRun(int index, int seconds = 22) {
            // Six seconds lets the first launch reach its scene before the map is chosen; the
            // default 22 seconds after the transition covers the load and the tutorial intro.
            GameRun run = new GameRun().Boot("wait 6");
            MapConfigSO map = GameRun.MapOf("E1", index);
            UserDataManager.UpdateSelectedMapEntryID("E1");
            UserDataManager.UpdateSelectedMapID(map.MapID);
            // The entry and the map are selected before the transition, so the scene that loads is
            // the selected map's.
            PersistenceManager.SceneTransitionUIController.TransitionToScene(map.SceneName);
            return run.Do("wait " + seconds);
        }

        /// <summary>A launch that resumes the first E1 map at a saved day (quit while playing), with its shops and influencers.</summary>
        private static GameRun Resume(long money, long total, List<ShopModel> shops, InfluencerModel influencer = null, int freeShops = 0) {
            // No influencer gives an empty list rather than null.
            List<InfluencerModel> influencers = influencer != null ? new List<InfluencerModel> { influencer } : new List<InfluencerModel>();
            // Day index 1 is the second day, so a resumed run shows day 2; a best of 0 records no
            // finished run first.
            return GameRun.Resume(0, 0, new MapDayModel(1, money, total, 0, freeShops, shops, influencers));
        }

        /// <summary>The open shops of a saved day, on the placeholders in order (None leaves one empty).</summary>
        private static List<ShopModel> Shops(params (ShopTypeEnum type, int level)[] shops) {
            // Placeholder IDs follow position from 1 before None entries are dropped, so (None,
            // Square) opens only placeholder 2, with ID 2.
            return shops.Select((s, i) => new ShopModel(i + 1, s.type, s.level)).Where(s => s.ShopType != ShopTypeEnum.None).ToList();
        }

        private static MapUICanvasController Canvas => Get<MapUICanvasController>(Game.GetComponent<GameUIController>(), "_mapUICanvasController");

        /// <summary>
        /// Shop IDs start at 1, the placeholder list at 0.
        /// </summary>
        private static ShopController Shop(int id) => Game.ShopPlaceHolders[id - 1].Shop;

        private static InfluencerController TheInfluencer => Game.InfluencerPlaceHolders[0].Influencer;

        /// <summary>
        /// True while a clip of that name plays in the FX group, such as the Negative sound of a
        /// refusal.
        /// </summary>
        private static bool Sounds(string clip) {
            return DeAudioManager.PlayingClips(DeAudioGroupId.FX).Any(c => c.name == clip);
        }

        private static string Snapshot => ScriptableObjectsManager.Audio.Mixer.CurrentSnapshot.name;

        /// <summary>Plays the day through: the play button, then until the night is back.</summary>
        private static void PlayDay(GameRun run) {
            run.Do("click PlayButton", "wait 25");
        }

        //## Jobs

        [Fact]
        public void ANewRunStartsAtNightWithTheMapsFiguresAndIsSaved() {
            using GameRun run = NewRun(0, 2);
            // Two seconds in, the title shows; 20 more bring the run to the same point as the
            // default NewRun.
            Assert.Equal("Old Town", Text("MapTitle"));
            run.Do("wait 20");
            Assert.Equal("MAP_A", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
            Assert.Equal(MapStateEnum.AtNight, Game.MapState);
            Assert.Equal("20", Text("Money"));
            Assert.Equal("1", Text("CurrentDay"));
            Assert.Equal("3", Text("TotalDays"));
            Assert.Equal("180", Text("Objective"));
            Assert.Equal("1", Text("FreeShopCount"));
            Assert.Equal("Night", Snapshot);
            // The new run is already in the session and counts as quit while playing, so a launch
            // now would resume it.
            Assert.True(UserDataManager.GameSession_LastPlayedMap.MapID.Equals(GameRun.MapOf("E1", 0).MapID));
            Assert.True(UserDataManager.GameSession_HasQuitWhilePlaying);
        }

        [Fact]
        public void AResumedRunRestoresTheSavedDay() {
            using GameRun run = Resume(55, 70, Shops((ShopTypeEnum.Rectangle, 1)), new InfluencerModel(1, InfluencerTypeEnum.Sales));
            // The saved day's money and total come back on screen, and its day index 1 shows as
            // day 2.
            Assert.Equal("55", Text("Money"));
            Assert.Equal("70", Text("TotalMoney"));
            Assert.Equal("2", Text("CurrentDay"));
            Assert.True(Shop(1).IsOpen);
            Assert.Equal(ShopTypeEnum.Rectangle, Shop(1).ShopType);
            Assert.Equal(1, Shop(1).ShopLevel);
            // Placeholder 2 had no shop in the saved day and stays closed.
            Assert.False(Shop(2).IsOpen);
            Assert.True(TheInfluencer.IsOpen);
            Assert.Equal(InfluencerTypeEnum.Sales, TheInfluencer.InfluencerType);
        }

        [Fact]
        public void ShopsAreBoughtUpgradedAndExchangedThroughTheirBrowserAndRefusedForWantOfMoney() {
            using GameRun run = Resume(60, 0, Shops(), freeShops: 1);
            // One free shop is left, so the first purchase shows as free and leaves money at 60.
            run.Do(Shop1);
            Assert.True(Active("Shop Browser"));
            run.Do(Item(1, 0));
            Assert.Equal("free", Text("BuyFree"));
            run.Do(Action(1));
            Assert.Equal(ShopTypeEnum.HorizontalLine, Shop(1).ShopType);
            Assert.Equal("60", Text("Money"));

            // The second item on placeholder 2 is a Rectangle, costing 60 - 45 = 15.
            run.Do(Shop2, Item(2, 1), Action(2));
            Assert.Equal(ShopTypeEnum.Rectangle, Shop(2).ShopType);
            Assert.Equal("45", Text("Money"));

            // With the shop open and no item picked, its action upgrades it: 45 - 30 = 15 for
            // level 1.
            run.Do(Shop1, Action(1));
            Assert.Equal(1, Shop(1).ShopLevel);
            Assert.Equal("30", Text("Money"));

            // The first tap on another item closes the upgrade detail, the second browses it.
            run.Do(Shop1, Item(1, 2), Item(1, 2));
            Assert.Equal("20", Text("ExchangeCost"));
            // The exchange costs 20, leaving 30 - 20 = 10, and the new kind starts again at level
            // 0.
            run.Do(Action(1));
            Assert.Equal(ShopTypeEnum.HalfSquare, Shop(1).ShopType);
            Assert.Equal(0, Shop(1).ShopLevel);
            Assert.Equal("10", Text("Money"));

            // The Rectangle's upgrade costs more than the 10 left, so the level and money stay,
            // and the delay marker and Negative sound are expected.
            run.Do(Shop2, Action(2));
            Assert.Equal(0, Shop(2).ShopLevel);
            Assert.Equal("10", Text("Money"));
            Assert.True(Active("Delay"));
            Assert.True(Sounds("Negative"));
        }

        [Fact]
        public void AnAwaitingActionIsCarriedOutAsSoonAsTheMoneySuffices() {
            using GameRun run = Resume(10, 0, Shops((ShopTypeEnum.HorizontalLine, 0)));
            // The first press with 10 money refuses the purchase of 15 without queueing anything.
            run.Do(Shop2, Item(2, 1), Action(2));
            Assert.Null(Shop(2).AwaitingAction);
            // A second press queues it as an awaiting action of 15, shown as -15, while the shop
            // stays closed.
            run.Do(Action(2));
            Assert.Equal(15, Shop(2).AwaitingAction.Cost);
            Assert.Equal("-15", Text("AwaitingActionCost"));
            Assert.False(Shop(2).IsOpen);

            // The HorizontalLine shop's takings during the day bring money to 15 or more, so the
            // queued purchase goes through and its panel closes.
            PlayDay(run);
            Assert.True(Shop(2).IsOpen);
            Assert.Equal(ShopTypeEnum.Rectangle, Shop(2).ShopType);
            Assert.Null(Shop(2).AwaitingAction);
            Assert.False(Active("Awaiting Action Panel"));
        }

        [Fact]
        public void InfluencersAreBoughtExchangedAndDestroyed() {
            using GameRun run = Resume(100, 0, Shops((ShopTypeEnum.HorizontalLine, 0)));
            // Item 0 of the influencer's row is Credit at 20, leaving 100 - 20 = 80.
            run.Do(Influencer, InfluencerItem(0));
            Assert.Equal("20", Text("BuyInfluencerCost"));
            run.Do(InfluencerAction);
            Assert.Equal(InfluencerTypeEnum.Credit, TheInfluencer.InfluencerType);
            Assert.Equal("80", Text("Money"));

            // Item 1 is Sales; exchanging to it costs 15, leaving 80 - 15 = 65.
            run.Do(Influencer, InfluencerItem(1));
            Assert.Equal("15", Text("ExchangeInfluencerCost"));
            run.Do(InfluencerAction);
            Assert.Equal(InfluencerTypeEnum.Sales, TheInfluencer.InfluencerType);
            Assert.Equal("65", Text("Money"));

            // With the influencer open and no item picked, its action removes it, and money stays
            // at 65.
            run.Do(Influencer, InfluencerAction);
            Assert.False(TheInfluencer.IsOpen);
            Assert.Equal("65", Text("Money"));
        }

        [Fact]
        public void InfluencersChangeHowTheWalkersInTheirAreaPay() {
            // The second shop stands in the influencer's area, the first before it.
            using (GameRun run = Resume(0, 0, Shops((ShopTypeEnum.None, 0), (ShopTypeEnum.Square, 0)), new InfluencerModel(1, InfluencerTypeEnum.Credit))) {
                PlayDay(run);
                // Four walkers served: each price of 14 became a loan of 28, of which two instalments
                // of 28 / 12 = 2 were paid back on the way out.
                Assert.Equal(0, Shop(2).DailyData_AmountCharged);
                Assert.Equal(4 * 14, Shop(2).DailyData_AmountDelayedByLoan);
                // Money holds only the instalments, 4 walkers × 2 × 2 = 16, and the day's loan
                // profit 16 - 56 = -40 sets them against the delayed prices.
                Assert.Equal("16", Text("Money"));
                Assert.Equal("-40", Text("DailyLoanProfit"));
            }
            using (GameRun run = Resume(0, 0, Shops((ShopTypeEnum.None, 0), (ShopTypeEnum.Square, 3)), new InfluencerModel(1, InfluencerTypeEnum.Sales))) {
                PlayDay(run);
                // Six walkers at 20 * 0.95 = 19.
                Assert.Equal(6 * 19, Shop(2).DailyData_AmountCharged);
            }
            // Without an influencer, the second shop of the same kind takes only the walkers the
            // first refused, as TheDaysWalkersEnterTheOpenShopsTheyHaveNotVisitedPayAndLeave
            // shows; here both take six.
            using (GameRun run = Resume(0, 0, Shops((ShopTypeEnum.HorizontalLine, 2), (ShopTypeEnum.HorizontalLine, 2)), new InfluencerModel(1, InfluencerTypeEnum.Brainwash))) {
                PlayDay(run);
                // Walkers forget the first shop in the area, so they enter the second, of the same kind.
                Assert.Equal(6 * 6, Shop(1).DailyData_AmountCharged);
                Assert.Equal(6 * 6, Shop(2).DailyData_AmountCharged);
            }
        }

        [Fact]
        public void ADayStartsOnlyWithAnOpenShopAndThePlayButtonThenCyclesTheSpeed() {
            using GameRun run = NewRun(0);
            // No shop is open yet, so the play button is refused: night stays, Negative plays and
            // the arrow shows.
            run.Do("click PlayButton");
            Assert.Equal(MapStateEnum.AtNight, Game.MapState);
            Assert.True(Sounds("Negative"));
            Assert.True(Active("Arrow"));

            // Buying the first item on placeholder 1 opens a shop, so the next click starts the
            // day.
            run.Do(Shop1, Item(1, 0), Action(1), "click PlayButton");
            Assert.Equal(MapStateEnum.AtDay, Game.MapState);
            Animator play = Canvas.CompletionPanelUIController.GetComponentInChildren<Animator>();
            Assert.Equal(1f, Time.timeScale);
            Assert.Equal("PlayButtonDay", play.CurrentState);
            // Each further click steps the speed from 1 to 2 to 4 and back to 1, and the button's
            // animator state follows.
            run.Do("click PlayButton");
            Assert.Equal(2f, Time.timeScale);
            Assert.Equal("PlayButtonDaySpeed", play.CurrentState);
            run.Do("click PlayButton");
            Assert.Equal(4f, Time.timeScale);
            Assert.Equal("PlayButtonDayExtraSpeed", play.CurrentState);
            run.Do("click PlayButton");
            Assert.Equal(1f, Time.timeScale);
        }

        [Fact]
        public void TheDaysWalkersEnterTheOpenShopsTheyHaveNotVisitedPayAndLeave() {
            using GameRun run = Resume(20, 0, Shops((ShopTypeEnum.HorizontalLine, 0), (ShopTypeEnum.HorizontalLine, 0)));
            run.Do("click PlayButton", "wait 3");
            // Three seconds into the day at least one pooled walker is in use; after the day,
            // MaxInUseIndex -1 means none is.
            Assert.True(WalkerPool.Current.MaxInUseIndex >= 0);
            Assert.Equal("Day", Snapshot);

            run.Do("wait 22");
            Assert.Equal(MapStateEnum.AtNight, Game.MapState);
            Assert.Equal(-1, WalkerPool.Current.MaxInUseIndex);
            Assert.Equal("Night", Snapshot);
            // Six walkers: the first shop holds one at a time and refuses the others; the second, of
            // the same kind, takes only those the first refused.
            Assert.Equal(12, Shop(1).DailyData_AmountCharged);
            Assert.Equal(3, Shop(1).DailyData_NbRefusedWalker);
            Assert.Equal(12, Shop(2).DailyData_AmountCharged);
            // Money is 20 + 12 + 12 = 44, while total money counts only the day's 24, since the
            // saved total was 0.
            Assert.Equal("44", Text("Money"));
            Assert.Equal("24", Text("TotalMoney"));
        }

        [Fact]
        public void TheEndOfADaySummarisesItShowsTheShopsStatsAndSavesIt() {
            using GameRun run = Resume(20, 0, Shops((ShopTypeEnum.HorizontalLine, 0), (ShopTypeEnum.Square, 0)));
            string completion = run.PathOf("SavedMapCompletion_A_None.bin");
            // Both save files are deleted first, so finding them at the end shows that the end of
            // the day wrote them.
            File.Delete(completion);
            File.Delete(run.PathOf("SavedGameSession.bin"));
            PlayDay(run);
            // The resumed day index 1 showed as 2, so after playing it the counter reads 3.
            Assert.Equal("3", Text("CurrentDay"));
            // The first shop took 3 walkers at 4, the second 3 at 14.
            Assert.Equal("54", Text("SummaryDailyMoney"));
            Assert.Equal("54", Text("SummaryTotalMoney"));
            Assert.Equal("12", Text("ShopRevenue1"));
            Assert.Equal("42", Text("ShopRevenue2"));
            // The summary's buttons switch the column shown: the revenue texts go inactive, so
            // Text returns null, and the refusals show instead.
            run.Do("click RefusedButton");
            Assert.Null(Text("ShopRevenue1"));
            Assert.Equal("3", Text("ShopRefused1"));
            run.Do("click OccupancyButton");
            // Each shop was a quarter full on the day's mean.
            Assert.Equal("Occupancy_MediumLow", All.First(t => t.name == "ShopOccupancy1").GetComponent<SpriteRenderer>().sprite.name);
            Assert.True(Active("ShopOccupancy1"));
            Assert.Equal(MapStateEnum.AtNight, Game.MapState);

            // The played day is saved at index 1 with money 20 + 54 = 74, and 54 becomes the best
            // at that index.
            Assert.Equal(1, UserDataManager.GameSession_LastPlayedMapLastDayIndex);
            Assert.Equal(74, UserDataManager.GetLastPlayedMapDayAtIndex(1).CurrentMoney);
            Assert.Equal(54, UserDataManager.GetMapBestTotalMoneyAtIndex("E1", GameRun.MapOf("E1", 0).MapID, 1));
            Assert.True(File.Exists(completion));
            Assert.True(File.Exists(run.PathOf("SavedGameSession.bin")));
        }

        [Fact]
        public void TappingTheEmitterAtNightShowsItsDetailsAndTrail() {
            using GameRun run = NewRun(0);
            run.Do(Emitter);
            Assert.True(Active("Emitter Details"));
            Assert.Equal("5", Text("Emitter Walker Count"));
            run.Do("wait 1");
            // A second later, trail markers are expected to be in use along the emitter's path.
            Assert.Contains(Engine.LiveComponents().OfType<PathTrailMarkerController>(), m => m.IsInUse);
        }

        [Fact]
        public void TheCameraPansZoomsAndResetsWithinTheMapsBounds() {
            using GameRun run = NewRun(0);
            Camera camera = Camera.main;
            // Half a second of panning already moves the camera left of 0.
            run.Do("press PanHorizontal", "wait 0.5");
            Assert.True(camera.transform.position.x < 0f);
            // Held long enough to go 1.5 units left, the pan stops at the bounds' edge (x -1).
            for (int i = 0; i < 120; i++) {
                run.Do("press PanHorizontal");
            }
            run.Do("wait 1");
            Assert.Equal(-1f, camera.transform.position.x, 3);
            // show prints the camera line into Output, where the position and size after zooming
            // are read.
            run.Do("press ZoomIn", "wait 0.5", "show");
            Assert.True(camera.orthographicSize < 5f);
            Assert.Contains("camera -1 0 size 4.9", run.Output);
            // The reset brings the camera back to the origin and to size 5.
            run.Do("press ResetCamera", "wait 0.5");
            Assert.Equal(Vector2.zero, (Vector2)camera.transform.position);
            Assert.Equal(5f, camera.orthographicSize);
        }

        //## Rules

        [Fact]
        public void AWalkerPaysWithItsMoneyThenItsDebtUpToItsCapacity() {
            using GameRun run = NewRun(0);
            PathController path = Game.WalkerEmitters[0]._pathController;
            WalkerController walker = WalkerPool.Current.GetNextUseableWalker();
            // Setup here gives 12 money and a debt capacity of 6, as the charges below show.
            walker.Setup(12, 6, 3f, path);
            Assert.Equal(10, walker.Charge(0, 10, out int debt, out int delayed));
            Assert.Equal(0, debt);
            // 6 wanted with 2 money left: 2 come from money and the other 4 go on debt.
            Assert.Equal(6, walker.Charge(0, 6, out debt, out delayed));
            Assert.Equal(4, debt);
            // 2 left of the capacity: that is all the walker can pay, and then nothing.
            Assert.Equal(2, walker.Charge(0, 5, out debt, out delayed));
            Assert.Equal(2, debt);
            Assert.Equal(0, walker.Charge(0, 3, out debt, out delayed));
            Assert.Equal(0, delayed);

            // A capacity of -1 is unlimited.
            walker.Setup(5, -1, 3f, path);
            Assert.Equal(20, walker.Charge(0, 20, out debt, out delayed));
            Assert.Equal(15, debt);
        }

        [Fact]
        public void AShopHoldsWalkersUpToItsWindowsAndCountsItsDay() {
            using GameRun run = Resume(0, 0, Shops((ShopTypeEnum.HorizontalLine, 0)));
            PathController path = Game.WalkerEmitters[0]._pathController;
            WalkerController[] walkers = new WalkerController[3];
            for (int i = 0; i < walkers.Length; i++) {
                walkers[i] = WalkerPool.Current.GetNextUseableWalker();
                walkers[i].Setup(12, 6, 3f, path);
            }
            ShopController shop = Shop(1);
            // A level 0 HorizontalLine has one window, so a second walker can't be held; the
            // refusal is counted by hand.
            shop.AcceptWalker(walkers[0]);
            Assert.False(shop.CanAcceptWalker);
            shop.WalkerRefused_Crowded();

            // The upgrade adds the next level's windows; the walker inside stays.
            shop.UpgradeShop();
            Assert.True(shop.CanAcceptWalker);
            shop.AcceptWalker(walkers[1]);
            Assert.False(shop.CanAcceptWalker);

            // Walkers whose time is over are charged the current level's price and let go.
            Assert.Equal(2 * 5, shop.DismissAndChargeWalkers(0, out int debt));
            Assert.True(shop.CanAcceptWalker);
            shop.AcceptWalker(walkers[2]);
            // An exchange keeps the walker inside, who pays the new kind's price.
            shop.ExchangeShop(ShopTypeEnum.Rectangle);
            Assert.Equal(6, shop.DismissAndChargeWalkers(0, out debt));

            // 16 = 10 + 6 over the day, with the one refusal; ResetDailyData zeroes both counts.
            Assert.Equal(16, shop.DailyData_AmountCharged);
            Assert.Equal(1, shop.DailyData_NbRefusedWalker);
            shop.ResetDailyData();
            Assert.Equal(0, shop.DailyData_AmountCharged);
            Assert.Equal(0, shop.DailyData_NbRefusedWalker);
        }

        [Fact]
        public void OnlyOneActionAwaitsAtATimeAndEditingItsShopCancelsIt() {
            using GameRun run = Resume(10, 0, Shops((ShopTypeEnum.HorizontalLine, 0)));
            // 10 money can't pay the upgrade, so the second press queues it.
            run.Do(Shop1, Action(1), Action(1));
            Assert.Equal(AwaitingActionTypeEnum.Upgrade, Shop(1).AwaitingAction.ActionType);

            // Queueing a purchase on shop 2 drops shop 1's queued upgrade.
            run.Do(Shop2, Item(2, 1), Action(2), Action(2));
            Assert.Null(Shop(1).AwaitingAction);
            Assert.Equal(AwaitingActionTypeEnum.Buy, Shop(2).AwaitingAction.ActionType);

            // Tapping shop 2 again, to edit it, cancels its queued purchase and hides the panel.
            run.Do(Shop2);
            Assert.Null(Shop(2).AwaitingAction);
            Assert.False(Active("Awaiting Action Panel"));
        }

        [Fact]
        public void WithoutAwaitingActionsAPurchaseWantingMoneyIsOnlyRefused() {
            using GameRun run = NewRun(2);
            Assert.Equal("MAP_C", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
            // Item 4 on placeholder 1 is a Square, affordable on this map's starting money.
            run.Do(Shop1, Item(1, 4), Action(1));
            Assert.Equal(ShopTypeEnum.Square, Shop(1).ShopType);

            // The same item can't be paid for from what is left, and on this map a second press
            // queues nothing, so the shop stays closed, no delay marker shows and money stays at
            // 30.
            run.Do(Shop2, Item(2, 4), Action(2), Action(2));
            Assert.False(Shop(2).IsOpen);
            Assert.Null(Shop(2).AwaitingAction);
            Assert.False(Active("Delay"));
            Assert.True(Sounds("Negative"));
            Assert.Equal("30", Text("Money"));
        }
    }
}
