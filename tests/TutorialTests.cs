using System.Collections.Generic;
using System.Linq;
using DG.DeAudio;
using StandIn;
using TMPro;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests {
    using static GameRun;

    /// <summary>The tutorials of the map scenes and the map extras (at the points of host/Scenes/MapExtras.cs).</summary>
    public class TutorialTests {
        private const string Shop1 = "tap -3 1", BuyFirstKind = "tap -4 4.4", Buy = "tap -3 2.4";
        private const string Light = "tap 7.5 3", AnimatedSequence = "tap -6.5 3.5", Souvenir = "tap 7.5 -3";

        //## Helpers

        /// <summary>
        /// A launch (the first one, or one once the tutorial is beaten), then a new run of the map its scene serves
        /// (MAP_A: E1's first, MAP_C: E1's third, MAP_MOTM: the map of the moment) in the given calendar event, loaded as the menu does.
        /// </summary>
        private static GameRun NewRun(string scene, CalendarSpecialEventTypeEnum calendarEvent = CalendarSpecialEventTypeEnum.Default, bool tutorialBeaten = false) {
            GameRun run = new GameRun().Boot("wait 6");
            if (tutorialBeaten) {
                GameRun.Finish("TUTO01", GameRun.MapOf("TUTO01", 0), GameRun.MapOf("TUTO01", 0).TotalMoneyGoal);
                run.Relaunch("wait 6");
            }
            MapEntryConfigLibrarySO library = ScriptableObjectsManager.MapEntryConfigLibrary;
            Get<MapOfTheMomentConfigSO>(library, "MapOfTheMoment").CalendarEventType = calendarEvent;
            MapConfigSO map = scene == "MAP_MOTM" ? library.MapOfTheMomentMapConfig : GameRun.MapOf("E1", scene == "MAP_A" ? 0 : 2);
            UserDataManager.UpdateSelectedMapEntryID(scene == "MAP_MOTM" ? library.MapOfTheMomentEntryID : "E1");
            UserDataManager.UpdateSelectedMapID(map.MapID);
            PersistenceManager.SceneTransitionUIController.TransitionToScene(scene);
            return run.Do("wait 4");
        }

        /// <summary>The texts `show` lists as seen, "NAME: text" a line.</summary>
        private static string Seen(GameRun run) {
            run.Do("show");
            string shown = run.Output.Substring(run.Output.LastIndexOf("scenes: "));
            return string.Join("\n", shown.Split('\n').Where(l => l.StartsWith("text ")).Select(l => l.Substring(5)));
        }

        private static T Find<T>(string name) where T : Component => All.First(t => t.name == name).GetComponent<T>();

        private static bool Sounds(string clip) => DeAudioManager.PlayingClips(DeAudioGroupId.FX).Any(c => c.name == clip);

        private static bool ShopOpen => Object.FindObjectOfType<GameController>().ShopPlaceHolders[0].Shop.IsOpen;

        //## Jobs

        [Fact]
        public void OnItsFirstDayTheTutorialMapShowsItsStepsAsThePlayerGoesAndHoldsShopEditingUntilItsStepAllowsIt() {
            // A first launch: the intro, then the tutorial map, its intro steps from 3 s on.
            using GameRun run = new GameRun().Boot("wait 26");
            Assert.Equal("MAP_TUTO", SceneManager.GetActiveScene().name);
            Assert.Contains("DaysLeftText: Days left to reach the goal", Seen(run));
            Assert.False(Active("BackButton"));
            Assert.False(Active("ManualButton"));
            run.Do(Shop1);
            Assert.False(Active("Shop Browser"));
            Assert.True(Sounds("Negative"));

            run.Do("wait 9");
            Assert.Contains("PlaceShopText: Tap a spot along the path to open a shop.", Seen(run));
            run.Do(Shop1, "wait 1");
            Assert.True(Active("Shop Browser"));
            Assert.Contains("GreenEntranceText:", Seen(run));

            run.Do(BuyFirstKind, Buy, "wait 2");
            Assert.True(ShopOpen);
            string seen = Seen(run);
            Assert.Contains("StartNewDayText: Press play to start the day.", seen);
            Assert.DoesNotContain("PlaceShopText", seen);
            Assert.True(Active("PlayButtonIndicatorImage"));

            run.Do("click PlayButton");
            Assert.False(Active("StartNewDayText"));
            // At normal speed, the day lasts past its steps at 12 s and 17 s.
            run.Do("wait 12.5");
            Assert.Contains("ObserveDupesText: Watch the dupes spend their money.", Seen(run));
            run.Do("wait 5");
            Assert.Contains("SuggestAccelerateText: Press play again to speed the day up.", Seen(run));
            Assert.NotEqual(MapStateEnum.AtNight, Object.FindObjectOfType<GameController>().MapState);
            run.Do("click PlayButton", "wait 1");
            Assert.Contains("EfficiencyText: Faster days, same profits.", Seen(run));
            Assert.False(Active("PlayButtonIndicatorImage"));

            // The end of the day hides it (its fade alone would leave it active).
            run.Do("wait 10");
            Assert.Equal(MapStateEnum.AtNight, Object.FindObjectOfType<GameController>().MapState);
            Assert.False(Active("EfficiencyText"));
            Assert.True(Active("GreenEntranceText"));

            // Two days: the second ends the game, lost, which hides the last step.
            run.Do("click PlayButton", "wait 30");
            Assert.True(Active("Lost Panel"));
            Assert.False(Active("GreenEntranceText"));
            // A quit while the lost panel waits: nothing of the game runs after it.
            run.Quit();
            Assert.DoesNotContain("Exception", run.Output);
        }

        [Theory]
        [InlineData("MAP_A", "PurpleEntranceText", "EntranceOrderText")]
        [InlineData("MAP_C", "PredecessorText", "CapacityMatchFlowText")]
        [InlineData("MAP_MOTM", "DupesBuyAnythingText", "KeepThingsVariedText")]
        public void EachMapsTutorialRunsItsStepsOnItsFirstDayAndHoldsShopEditingUntilItsStepAllowsIt(string scene, string firstStep, string lastStep) {
            using GameRun run = NewRun(scene);
            run.Do("wait 4");
            Assert.Contains(firstStep + ":", Seen(run));
            run.Do(Shop1);
            Assert.False(Active("Shop Browser"));

            run.Do("wait 14");
            Assert.Contains(lastStep + ":", Seen(run));
            run.Do(Shop1, BuyFirstKind, Buy);
            Assert.True(ShopOpen);
        }

        [Fact]
        public void TappingTheLightAreaShowsALightSentenceOnceAShopIsBought() {
            using GameRun run = NewRun("MAP_A");
            run.Do(Light, "wait 1");
            Assert.False(Active("Foot Note Panel"));

            run.Do("wait 10", Shop1, BuyFirstKind, Buy, Light);
            Assert.True(Sounds("SpecialInteractableAreaSound"));
            run.Do("wait 1");
            Assert.Contains("FootNote: The lights of the town come on, one window at a time.", Seen(run));
        }

        [Fact]
        public void TheMapsSouvenirPlaysOnceThenShowsItsPanelAndAsksForItsAchievement() {
            using GameRun run = NewRun("MAP_A");
            run.Do(Souvenir, "wait 2");
            Assert.True(Active("Souvenir Timeline"));
            Assert.True(Sounds("Souvenir"));
            Assert.Equal(2, All.Count(t => t.name == "Snow" && t.gameObject.activeInHierarchy));

            // A tap while it plays starts nothing more.
            run.Do(Souvenir, "wait 4.5");
            Assert.True(Active("River Top"));
            Assert.True(Active("Souvenir Panel"));
            Assert.Equal("[Town's Name]", Find<TMP_Text>("SouvenirTitle").text);
            Assert.False(Active("Souvenir Timeline"));

            run.Do("wait 5");
            string achievement = "(AchievementManager) Map001Souvenir not sent: the store has no achievements";
            Assert.Single(run.Output.Split('\n'), l => l.Contains(achievement));

            // Closed, then played and shown again: the panel comes back where it was shown first.
            Vector3 shownAt = Find<Transform>("Souvenir Panel").position;
            run.Do("click SouvenirCloseButton", "wait 1");
            Assert.False(Active("Souvenir Panel"));
            run.Do(Souvenir, "wait 12");
            Assert.True(Active("Souvenir Panel"));
            Assert.True(Vector3.Distance(shownAt, Find<Transform>("Souvenir Panel").position) < 0.01f);
        }

        [Fact]
        public void ATapOnTheAnimatedLayerOfTheCalendarEventStartsItsSequence() {
            using (GameRun run = NewRun("MAP_A")) {
                run.Do(AnimatedSequence, "wait 1");
                Assert.Equal(PlayState.Playing, Find<PlayableDirector>("MapAnimated_Default Sequence").state);
                Assert.Equal(PlayState.Paused, Find<PlayableDirector>("MapAnimated_Halloween Sequence").state);
                Assert.True(Sounds("MapAnimated_Default"));
            }
            using (GameRun run = NewRun("MAP_C", CalendarSpecialEventTypeEnum.Halloween)) {
                run.Do(AnimatedSequence, "wait 1");
                Assert.Equal(PlayState.Playing, Find<PlayableDirector>("MapAnimated_Halloween Sequence").state);
                Assert.Equal(PlayState.Paused, Find<PlayableDirector>("MapAnimated_Default Sequence").state);
                Assert.True(Sounds("MapAnimated_Halloween"));
            }
        }

        //## Rules

        [Fact]
        public void TheBackAndManualButtonsShowOnAMapWithATutorialOnceTheTutorialEntryIsBeaten() {
            // Not E1's first map: the tutorial entry's.
            using GameRun run = NewRun("MAP_A", tutorialBeaten: true);
            Assert.True(Active("BackButton"));
            Assert.True(Active("ManualButton"));
        }
    }
}
