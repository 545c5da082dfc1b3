/*
 * Checks keyboard and gamepad control of a resumed map, of its pause, manual and saved-day panels,
 * and of the menu and map-entry screens. Each test runs scripted presses and waits through
 * GameRun, then compares the selection with the expected object. In a map the selection is read
 * from private fields of the canvas's navigation controller. In the menus it is read from the
 * EventSystem. The 0.2 s waits before a change of direction let the move pass the navigation
 * controller's filter.
 */
using System.Collections.Generic;
using System.Linq;
using StandIn;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests {
    using static GameRun;

    /// <summary>
    /// Keyboard and gamepad: the game's own actions, and the UI actions that the EventSystem's input
    /// module turns into moves and submits on the selection (`press UIHorizontal`, `press -UIVertical`,
    /// `press UISubmit`). A move in a map waits 0.2 s after one in another direction, as
    /// InGameNavigationController filters them.
    /// </summary>
    public class NavigationTests {
        //## Helpers

        /// <summary>A launch that resumes the first E1 map on its day 2 of 3 (day 1 saved, the tutorial entry beaten), with 50 and a free shop.</summary>
        private static GameRun Resume() {
            // Resumes with a day model that has empty shop and influencer lists.
            return GameRun.Resume(0, 0, new MapDayModel(0, 50, 50, 0, 1, new List<ShopModel>(), new List<InfluencerModel>()));
        }

        private static GameUIController GameUI => Game.GetComponent<GameUIController>();

        /// <summary>
        /// Reads the game UI's private canvas field by name, so the string must match the
        /// controller's field name.
        /// </summary>
        private static MapUICanvasController Canvas => Get<MapUICanvasController>(GameUI, "_mapUICanvasController");

        /// <summary>
        /// Shop ids start at 1: Shop(1) is the first placeholder's shop, and Shop(0) throws because
        /// its index would be -1.
        /// </summary>
        private static ShopController Shop(int id) => Game.ShopPlaceHolders[id - 1].Shop;

        /// <summary>The map's element that the keyboard has selected, and the element of its browser.</summary>
        private static object Location => Get<object>(Canvas.InGameNavigationController, "_currentElementSelected");

        /// <summary>
        /// Null when nothing is selected or when the selection is not a Component.
        /// </summary>
        private static string BrowserElement => (Get<object>(Canvas.InGameNavigationController, "_currentBrowserElementSelected") as Component)?.name;

        /// <summary>
        /// Null when the EventSystem has no selected object, which is how the tests check that the
        /// focus was dropped.
        /// </summary>
        private static string Selected => EventSystem.current.currentSelectedGameObject?.name;

        /// <summary>Whether the selection frame (a copy of the visualizer prefab) shows under parent.</summary>
        private static bool Frame(string parent) => All.Any(t => t.name.EndsWith("Frame(Clone)") && t.parent.name == parent && t.gameObject.activeSelf);

        private static string Scene => SceneManager.GetActiveScene().name;

        //## Map

        [Fact]
        public void InAMapTheKeyboardSelectsAShopOpensItsBrowserBuysAndLeaves() {
            using GameRun run = Resume();
            // SelectLocation starts on the first shop and turns on its selection visualizer.
            run.Do("press SelectLocation");
            Assert.Same(Shop(1), Location);
            Assert.True(Get<GameObject>(Shop(1), "_selectionVisualizer").activeSelf);

            // The move goes to the second shop, and the first shop's visualizer is turned off.
            run.Do("press UIHorizontal");
            Assert.Same(Shop(2), Location);
            Assert.False(Get<GameObject>(Shop(1), "_selectionVisualizer").activeSelf);

            // Without the 0.2 s wait this leftward move would be dropped as a turn too soon.
            // Submit then opens the browser with its fourth square item selected.
            run.Do("wait 0.2", "press -UIHorizontal", "press UISubmit");
            Assert.True(Active("Shop Browser"));
            Assert.Equal("Shop Item 4 Square", BrowserElement);

            // Inside the browser, changes of direction also need the wait before they reach the
            // buy button.
            run.Do("wait 0.2", "press -UIHorizontal", "press UISubmit", "wait 0.2", "press -UIVertical");
            Assert.Equal("Buy Button", BrowserElement);
            // Buying turns the first shop into a triangle shop and starts the construction smoke.
            run.Do("press UISubmit");
            Assert.Equal(ShopTypeEnum.Triangle, Shop(1).ShopType);
            Assert.True(Active("Construction Smoke(Clone)"));

            // CancelLocation clears both the map selection and the EventSystem's selection. The
            // smoke lasts less than the following 7 s.
            run.Do("press CancelLocation");
            Assert.Null(Location);
            Assert.Null(Selected);
            run.Do("wait 7");
            Assert.False(Active("Construction Smoke(Clone)"));
        }

        [Fact]
        public void InAMapTheActionsDoWhatTheButtonsDo() {
            using GameRun run = Resume();
            // The same three taps come before the day is started in
            // EmittersAreSelectableAtNightOnly.
            run.Do("tap -3 1", "tap -3 3.4", "tap -3 2.4");
            Assert.Equal(0f, Get<TMP_Text>(Canvas.CompletionPanelUIController, "_objectiveTextField").alpha);
            run.Do("press Objective", "wait 1");
            Assert.Equal(1f, Get<TMP_Text>(Canvas.CompletionPanelUIController, "_objectiveTextField").alpha);

            // TogglePlay starts the day; a second press leaves the day speed at 1.
            run.Do("press TogglePlay");
            Assert.Equal(MapStateEnum.AtDay, Game.MapState);
            run.Do("press TogglePlay");
            Assert.Equal(1, Get<int>(GameUI, "_daySpeed"));

            // After 25 s the daily summary is expected. One move right selects Refused, and two
            // moves left from there select Occupancy.
            run.Do("wait 25", "press SummaryMoveRight");
            Assert.Equal(CapsuleToggleType.Refused, Canvas.DailySummaryCapsuleUIController.SelectedToggleType);
            run.Do("press SummaryMoveLeft", "press SummaryMoveLeft");
            Assert.Equal(CapsuleToggleType.Occupancy, Canvas.DailySummaryCapsuleUIController.SelectedToggleType);

            // SelectPause focuses the Back button, and the selection frame follows the focus from
            // button to button.
            run.Do("press SelectPause");
            Assert.Equal("BackButton", Selected);
            Assert.True(Frame("BackButton"));
            run.Do("press -UIVertical");
            Assert.Equal("ManualButton", Selected);
            Assert.False(Frame("BackButton"));
            Assert.True(Frame("ManualButton"));

            run.Do("press UISubmit", "wait 0.5");
            Assert.True(Active("Manual Panel"));
            run.Do("press CancelManual", "wait 0.5");
            Assert.False(Active("Manual Panel"));
            // Closing the manual leaves the time scale at 1.
            Assert.Equal(1f, Time.timeScale);

            run.Do("press SelectPause", "press UISubmit", "wait 0.5");
            Assert.True(Active("Back Panel"));
            run.Do("press CancelBackResume", "wait 0.5");
            Assert.False(Active("Back Panel"));

            // CancelBackQuit from the back panel returns to the menu.
            run.Do("press SelectPause", "press UISubmit", "wait 0.5", "press CancelBackQuit", "wait 1");
            Assert.Equal("MenuScene", Scene);
        }

        //## Menus

        [Fact]
        public void TheMenuAndTheMapEntryScreenMoveAndSubmitWithTheUIActions() {
            using GameRun run = new GameRun().Boot("wait 1");
            // Beats the tutorial so that the relaunch opens the menu on Old Town with Play
            // selected.
            GameRun.Finish("TUTO01", GameRun.MapOf("TUTO01", 0), GameRun.MapOf("TUTO01", 0).TotalMoneyGoal);
            run.Relaunch("wait 6");
            Assert.Equal("Old Town", Text("EntryTitle"));
            Assert.Equal("PlayButton", Selected);

            // The first left move changes the entry; a second left move leaves the entry for the
            // map-of-the-moment button.
            run.Do("press -UIHorizontal", "wait 1");
            Assert.Equal("Tutorial", Text("EntryTitle"));
            run.Do("press -UIHorizontal");
            Assert.Equal("MapOfTheMomentButton", Selected);
            run.Do("press -UIVertical");
            Assert.Equal("LanguageButton", Selected);
            // Submit on the music button turns music off and keeps the focus there.
            run.Do("press -UIVertical", "press UISubmit");
            Assert.Equal("MusicButton", Selected);
            Assert.False(PersistenceManager.SoundManager.IsMusicOn);

            // After UICancel and a move right, the test expects Play focused again and Old Town
            // selected.
            run.Do("press UICancel", "press UIHorizontal", "wait 1");
            Assert.Equal("PlayButton", Selected);
            Assert.Equal("Old Town", Text("EntryTitle"));

            // The map-entry screen opens on map one's button; a right move goes to map two, and
            // moving back to map one and submitting loads MAP_A.
            run.Do("press UISubmit", "wait 1");
            Assert.Equal("MapEntryScene", Scene);
            Assert.Equal("PlayMap1Button", Selected);
            run.Do("press UIHorizontal");
            Assert.Equal("PlayMap2Button", Selected);
            run.Do("press -UIHorizontal", "press UISubmit", "wait 1");
            Assert.Equal("MAP_A", Scene);
        }

        [Fact]
        public void TheSavedDaysAndTheManualMoveAndSubmitWithTheUIActions() {
            using GameRun run = Resume();
            // One move down from the Back button reaches the manual button, and the manual opens
            // with Continue focused.
            run.Do("press SelectPause", "press -UIVertical", "press UISubmit", "wait 0.5");
            Assert.Equal("ContinueButton", Selected);
            // Continue turns to page two; two left moves reach the page-one button, and submitting
            // it shows page one and hides page two.
            run.Do("press UISubmit", "wait 0.3");
            Assert.True(Active("Manual Page 2"));
            run.Do("press -UIHorizontal", "press -UIHorizontal");
            Assert.Equal("ManualPage1Button", Selected);
            run.Do("press UISubmit", "wait 0.3");
            Assert.True(Active("Manual Page 1"));
            Assert.False(Active("Manual Page 2"));

            // The back panel opens with the saved-day selectable focused, framed, and set to
            // restartable day index 1.
            run.Do("press CancelManual", "wait 0.5", "press SelectPause", "press UISubmit", "wait 0.5");
            SavedDayListPanelUIController days = Get<SavedDayListPanelUIController>(Canvas.BackPanelUIController, "_savedDayListPanelUIController");
            Assert.Equal("Selected Saved Day Selectable", Selected);
            Assert.True(Frame("Selected Saved Day"));
            Assert.Equal(1, days.GetRestartableDayIndex());

            // The first left move lowers the restartable day to 0; the next one, with no earlier
            // day left, moves the focus on to Quit.
            run.Do("press -UIHorizontal", "wait 0.5");
            Assert.Equal(0, days.GetRestartableDayIndex());
            run.Do("press -UIHorizontal");
            Assert.Equal("QuitButton", Selected);
            Assert.False(Frame("Selected Saved Day"));
            run.Do("press UISubmit", "wait 1");
            Assert.Equal("MenuScene", Scene);
        }

        //## Rules

        [Fact]
        public void AMoveSelectsTheBestPlacedElementAndATurnTooSoonIsIgnored() {
            using GameRun run = Resume();
            // From the first shop a move down selects the first influencer.
            run.Do("press SelectLocation", "press -UIVertical");
            Assert.Same(Game.InfluencerPlaceHolders[0].Influencer, Location);

            // Both shops stand above; the second is nearer along the move.
            run.Do("wait 0.2", "press UIVertical");
            Assert.Same(Shop(2), Location);

            // A left move right after an upward one is ignored; after the 0.2 s wait the same move
            // reaches the first shop.
            run.Do("press -UIHorizontal");
            Assert.Same(Shop(2), Location);
            run.Do("wait 0.2", "press -UIHorizontal");
            Assert.Same(Shop(1), Location);
        }

        [Fact]
        public void EmittersAreSelectableAtNightOnly() {
            using GameRun run = Resume();
            // Before the day starts, a left move from the first shop selects the first walker
            // emitter.
            run.Do("press SelectLocation", "press -UIHorizontal");
            Assert.Same(Game.WalkerEmitters[0], Location);

            // Once the day has started, the same left move stays on the first shop, so emitters
            // are skipped then.
            run.Do("tap -3 1", "tap -3 3.4", "tap -3 2.4", "click PlayButton", "press SelectLocation", "press -UIHorizontal");
            Assert.Equal(MapStateEnum.AtDay, Game.MapState);
            Assert.Same(Shop(1), Location);
        }
    }
}
