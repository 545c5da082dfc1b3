/*
 * Drives the game's boot, intro, menu, language, credits and map-entry scenes through scripted
 * launches, and checks the active scene, UI state and saved data after each step. Most tests start
 * from the Menu helper, which saves finished maps between a first boot and a relaunch so that the
 * relaunch reads them back. Obj, Tree and Find look objects up by name across every loaded root,
 * including inactive ones. Asked treats a scene as reached when it is active or when the host
 * reports it could not be loaded. Relaunch is the tests' way of checking that a change was saved.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using I2.Loc;
using StandIn;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Playables;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests {
    using static GameRun;

    /// <summary>The intro, menu, map-entry, language and credits scenes.</summary>
    public class MenuTests {
        //## Helpers

        /// <summary>A launch that reaches the menu: the tutorial is beaten, and so are the given E1 maps (index, total).</summary>
        private static GameRun Menu(params (int index, long total)[] finishedE1Maps) {
            // A one-second first boot, so that the finished maps can be saved before the relaunch
            // reads them.
            GameRun run = new GameRun().Boot("wait 1");
            // The tutorial map is finished at exactly its total money goal.
            GameRun.Finish("TUTO01", GameRun.MapOf("TUTO01", 0), GameRun.MapOf("TUTO01", 0).TotalMoneyGoal);
            foreach ((int index, long total) in finishedE1Maps) {
                // Each tuple saves one E1 map result, with the tuple's total as the money reached;
                // an empty argument list leaves only the tutorial beaten.
                GameRun.Finish("E1", GameRun.MapOf("E1", index), total);
            }
            // The six-second wait gives the relaunch time to settle in the menu before the caller
            // asserts on it.
            return run.Relaunch("wait 6");
        }

        /// <summary>The loaded object named name, active or not (the child of parent when given).</summary>
        private static GameObject Obj(string name, string parent = null) {
            // Searches depth-first from each loaded root, so the first match in that order wins
            // when names repeat. The parent filter looks only at the immediate parent's name.
            // First throws InvalidOperationException when nothing matches, so a missing object
            // fails the test at the lookup.
            return Engine.LoadedRoots().SelectMany(r => Tree(r.transform))
                .First(t => t.gameObject.name == name && (parent == null || t.parent != null && t.parent.gameObject.name == parent)).gameObject;
        }

        /// <summary>
        /// Yields the node before its children, recursing into each direct child in turn, so a
        /// whole hierarchy comes out in pre-order.
        /// </summary>
        private static IEnumerable<Transform> Tree(Transform t) {
            yield return t;
            foreach (Transform child in t) {
                foreach (Transform below in Tree(child)) {
                    yield return below;
                }
            }
        }

        private static T Find<T>(string name) where T : Component {
            // Uses the first object with that name, so the component must sit on that object
            // itself, not on a child.
            return Obj(name).GetComponent<T>();
        }

        private static string Scene() {
            return SceneManager.GetActiveScene().name;
        }

        /// <summary>Whether the scene was asked for: it is the active one, or no builder serves it yet and the host said so.</summary>
        private static bool Asked(GameRun run, string scene) {
            // The error text must match the host's message exactly, or a scene that has no builder
            // counts as not asked for.
            return Scene() == scene || run.Errors.Contains("Scene '" + scene + "' couldn't be loaded");
        }

        //## Intro

        [Fact]
        public void FirstLaunchPlaysTheIntroWhoseEndSavesItAsSeenAndAsksForTheTutorialMap() {
            using GameRun run = new GameRun().Boot("wait 6");
            Assert.Equal("Intro", Scene());
            // On a first launch the intro has no skip button.
            Assert.False(Active("SkipButton"));

            // Waits until the intro's end time, when the intro marks itself as seen and moves on
            // to the tutorial map.
            run.Do("wait " + Host.IntroScene.EndAt);
            Assert.True(UserDataManager.GameData_HasSeenIntro);
            Assert.True(Asked(run, "MAP_TUTO"));

            // A relaunch reads the flag back from the save, showing that the intro's end stored
            // it.
            run.Relaunch("wait 1");
            Assert.True(UserDataManager.GameData_HasSeenIntro);
        }

        [Fact]
        public void OnceSeenTheIntroShowsSkipWhichGoesToTheTutorialMap() {
            using GameRun run = new GameRun().Boot("wait 1");
            // Marks the intro as seen before relaunching, so that the next intro offers the skip
            // button.
            UserDataManager.UpdateGameData_HasSeenIntro();

            run.Relaunch("wait 6", "click SkipButton", "wait 1");
            Assert.True(Asked(run, "MAP_TUTO"));
        }

        [Fact]
        public void AnyPressSkipsTheIntroOnlyOnceItWasSeen() {
            using GameRun run = new GameRun().Boot("wait 6", "press AnyPress", "wait 1");
            Assert.Equal("Intro", Scene());
            Assert.False(Asked(run, "MAP_TUTO"));

            UserDataManager.UpdateGameData_HasSeenIntro();
            run.Relaunch("wait 6", "press AnyPress", "wait 1");
            Assert.True(Asked(run, "MAP_TUTO"));
        }

        //## Language

        [Fact]
        public void ChoosingALanguageMakesItCurrentAndMovesTheCheckThenBackReturnsToTheMenu() {
            using GameRun run = Menu();
            // The second click lands while the first transition is still running, and the test
            // still expects to arrive once in the language scene with English checked.
            run.Do("click LanguageButton", "click LanguageButton", "wait 1");
            Assert.Equal("LanguageSelectionScene", Scene());
            Assert.True(Obj("Check", "English").activeSelf);
            Assert.False(Obj("Check", "French").activeSelf);

            // Choosing a language both makes it current and moves the check mark to that language.
            run.Do("click French");
            Assert.Equal("French", LocalizationManager.CurrentLanguage);
            Assert.True(Obj("Check", "French").activeSelf);
            Assert.False(Obj("Check", "English").activeSelf);

            run.Do("wait 1", "click BackButton", "wait 1");
            Assert.Equal("MenuScene", Scene());

            // The choice is kept for the next launch.
            run.Relaunch("wait 6", "click InfoButton", "wait 1");
            // After a relaunch the credits' team text is in French, so the chosen language was
            // saved.
            Assert.Equal("Fait par une petite équipe", Text("TeamText"));
            // Skips the credits and reopens the languages to confirm the check mark was restored
            // from the save as well.
            run.Do("click SkipButton", "wait 1", "click LanguageButton", "wait 1");
            Assert.True(Obj("Check", "French").activeSelf);
            Assert.False(Obj("Check", "English").activeSelf);
        }

        [Fact]
        public void CancelLeavesTheLanguagesForTheMenu() {
            using GameRun run = Menu();
            run.Do("click LanguageButton", "wait 1");
            Assert.Equal("LanguageSelectionScene", Scene());
            // UICancel leaves the language scene without choosing anything.
            run.Do("press UICancel", "wait 1");
            Assert.Equal("MenuScene", Scene());
        }

        //## Credits

        [Fact]
        public void InfoOpensTheCreditsWhosePanelsFollowAndWhichEndBackInTheMenu() {
            using GameRun run = Menu();
            run.Do("click InfoButton", "wait 1");
            Assert.Equal("Credits", Scene());
            // At the start only the first panel shows: panel two is transparent and the marketing
            // text has no visible characters.
            Assert.Equal("v1.0", Find<Text>("VersionText").text);
            Assert.Equal(0f, Find<CanvasGroup>("Panel2").alpha);
            Assert.Equal(0, Find<TMP_Text>("MarketingText").maxVisibleCharacters);

            // After 20 s panel one has faded out, panel two is fully shown, and the marketing text
            // is revealed up to its full length.
            run.Do("wait 20");
            Assert.Equal(0f, Find<CanvasGroup>("Panel1").alpha);
            Assert.Equal(1f, Find<CanvasGroup>("Panel2").alpha);
            Assert.Equal(Text("MarketingText").Length, Find<TMP_Text>("MarketingText").maxVisibleCharacters);

            run.Do("wait 20");
            Assert.Equal(1f, Find<CanvasGroup>("Panel3").alpha);
            // At 40 s the third panel shows, but the achievement has not been logged yet.
            Assert.DoesNotContain("WatchedCreditsTillTheEnd", run.Output);

            run.Do("wait 15");
            // By 55 s a full viewing logs the achievement line, and 6 s later the credits return
            // to the menu.
            Assert.Contains("(AchievementManager) WatchedCreditsTillTheEnd not sent", run.Output);
            run.Do("wait 6");
            Assert.Equal("MenuScene", Scene());
        }

        [Fact]
        public void SkipOrUICancelLeavesTheCreditsWithoutTheAchievement() {
            using GameRun run = Menu();
            // Double clicks on Info and Skip still enter and leave the credits exactly once.
            run.Do("click InfoButton", "click InfoButton", "wait 1");
            Assert.Equal("Credits", Scene());
            run.Do("click SkipButton", "click SkipButton", "wait 1");
            Assert.Equal("MenuScene", Scene());

            run.Do("click InfoButton", "wait 1", "press UICancel", "wait 1");
            Assert.Equal("MenuScene", Scene());
            // Waits well past the 55 s at which a full viewing logs the achievement, showing that
            // leaving early never logs it.
            run.Do("wait 60");
            Assert.DoesNotContain("WatchedCreditsTillTheEnd", run.Output);
        }

        //## Menu

        [Fact]
        public void TheSelectedEntryFollowsTheArrowsAndTheScroll() {
            using GameRun run = Menu((0, 90));
            Assert.Equal("Old Town", Text("EntryTitle"));
            Assert.True(Find<Image>("Playable").enabled);
            run.Do("show");
            // The show dump is compared with CR removed, so the expectation also holds where
            // output lines end in CRLF.
            Assert.Contains("image Preview1\nimage Gauge scale 1 0.5\n", run.Output.Replace("\r", ""));
            Assert.True(Active("Preview3") && Active("MotMPreview"));

            // Moving back to the tutorial entry shows it as completed and hides Old Town's second
            // preview and the map-of-the-moment preview.
            run.Do("click PreviousButton", "wait 1");
            Assert.Equal("Tutorial", Text("EntryTitle"));
            Assert.True(Obj("Completed", "Preview1").activeSelf);
            Assert.False(Active("Preview2") || Active("MotMPreview"));

            // Setting the scroll position alone, with no wait, moves the selected entry back to
            // Old Town.
            Find<ScrollRect>("ScrollView").horizontalNormalizedPosition = 0.9f;
            Assert.Equal("Old Town", Text("EntryTitle"));
        }

        [Fact]
        public void BeforeTheTutorialIsBeatenTheNextEntryIsLockedAndTheMapOfTheMomentHidden() {
            using GameRun run = new GameRun().Boot("wait 6");
            // Jumps straight to the menu without beating the tutorial, since a first boot would
            // otherwise stay in the intro.
            PersistenceManager.SceneTransitionUIController.TransitionToScene("MenuScene");
            run.Do("wait 2");
            Assert.Equal("Tutorial", Text("EntryTitle"));
            Assert.False(Active("MapOfTheMomentPanel"));

            // Play on the locked Old Town entry leaves the menu in place and keeps the tutorial as
            // the selected entry.
            run.Do("click NextButton", "wait 1", "click PlayButton", "wait 1");
            Assert.Equal("Old Town", Text("EntryTitle"));
            Assert.True(Find<Image>("Locked").enabled);
            Assert.Equal("MenuScene", Scene());
            Assert.Equal("TUTO01", UserDataManager.GameSession_SelectedMapEntryID);
        }

        [Fact]
        public void PlayGoesToTheMapEntryScreenForSeveralMapsAndToTheIntroForTheTutorial() {
            using GameRun run = Menu();
            run.Do("click PlayButton", "wait 1");
            Assert.Equal("MapEntryScene", Scene());
            Assert.Equal("E1", UserDataManager.GameSession_SelectedMapEntryID);

            // Back, then previous, then Play on the tutorial entry goes to the intro rather than
            // the map-entry screen and selects the tutorial's first map.
            run.Do("click BackButton", "wait 1", "click PreviousButton", "wait 1", "click PlayButton", "wait 1");
            Assert.Equal("Intro", Scene());
            Assert.Equal("TUTO01", UserDataManager.GameSession_SelectedMapEntryID);
            Assert.True(GameRun.MapOf("TUTO01", 0).MapID.Equals(UserDataManager.GameSession_SelectedMapID));
        }

        [Fact]
        public void TheMapOfTheMomentLeadsToItsPreselectedMapAndItsNewNoticeIsClearedAndSaved() {
            using GameRun run = Menu((0, 180), (1, 400), (2, 260));
            Assert.True(UserDataManager.GameData_ShouldNotifyNewMapOfTheMoment);
            Assert.Equal(PlayState.Playing, Find<PlayableDirector>("MapOfTheMomentPanel").state);

            run.Do("click MapOfTheMomentButton", "wait 1");
            Assert.Equal("MapEntryScene", Scene());
            Assert.False(UserDataManager.GameData_ShouldNotifyNewMapOfTheMoment);
            // The map-entry screen opens with its map-of-the-moment play button already selected.
            Assert.Equal("PlayMotMButton", EventSystem.current.currentSelectedGameObject.name);

            run.Do("click PlayMotMButton", "wait 1");
            Assert.True(Asked(run, "MAP_MOTM"));
            Assert.Equal("MOTM", UserDataManager.GameSession_SelectedMapID.ID);

            // The relaunch shows that clearing the notice was saved and not only held in memory.
            run.Relaunch("wait 1");
            Assert.False(UserDataManager.GameData_ShouldNotifyNewMapOfTheMoment);
        }

        [Fact]
        public void MusicAndSoundAreKeptForTheNextStartAndFullscreenFlips() {
            using GameRun run = Menu();
            // One click each turns music and sound off and leaves fullscreen, which is stored as 0
            // under IsFullscreen.
            run.Do("click MusicButton", "click SoundButton", "click FullscreenButton");
            Assert.False(PersistenceManager.SoundManager.IsMusicOn);
            Assert.False(PersistenceManager.SoundManager.IsSoundOn);
            Assert.Equal(0, PlayerPrefs.GetInt("IsFullscreen"));
            Assert.False(Screen.fullScreen);

            // Music and sound off survive a relaunch, and the menu shows their off icons.
            run.Relaunch("wait 6");
            Assert.False(PersistenceManager.SoundManager.IsMusicOn);
            Assert.True(Active("MusicOff") && Active("SoundOff"));

            // A second click turns each setting back on; fullscreen is stored as 1 this time.
            run.Do("click MusicButton", "click FullscreenButton");
            Assert.True(PersistenceManager.SoundManager.IsMusicOn);
            Assert.Equal(1, PlayerPrefs.GetInt("IsFullscreen"));
        }

        [Fact]
        public void QuitEndsTheProgram() {
            using GameRun run = Menu();
            // Stops the test's own run first, then calls the host's Main directly with the same
            // data folder and a script that clicks Quit.
            run.Quit();
            string script = run.PathOf("script.txt");
            File.WriteAllText(script, "wait 6\nclick QuitButton\nshow\n");

            // Main must return 0 after a quit. The script's final show comes after the quit click,
            // and the test expects no "scenes:" line and no initialized save data.
            Assert.Equal(0, Host.Program.Main(new[] { "--data", run.DataDir, "--script", script }));
            Assert.Contains("User pressed quit button", run.Output);
            Assert.DoesNotContain("scenes:", run.Output);
            Assert.False(UserDataManager.IsInitialized);
        }

        [Fact]
        public void UIToggleSectionMovesTheFocusBetweenTheEntryAndTheLeftSection() {
            using GameRun run = Menu();
            // UIToggleSection moves the focus from the entry's Play button to the left section's
            // Quit button, and a second press moves it back.
            run.Do("press UIToggleSection");
            Assert.Equal("QuitButton", EventSystem.current.currentSelectedGameObject.name);

            run.Do("press UIToggleSection");
            Assert.Equal("PlayButton", EventSystem.current.currentSelectedGameObject.name);
        }

        //## Map-entry screen

        [Fact]
        public void TheMapEntryScreenShowsScoresAndLocksFromTheSavesAndPlaysAnUnlockedMap() {
            using GameRun run = Menu((0, 1200), (1, 100));
            // Map one is saved with 1200 and is completed; map two with 100 shows 25 percent; map
            // three is locked.
            run.Do("click PlayButton", "wait 1");
            Assert.Equal("Old Town", Text("EntryTitle"));
            // The best score is expected with a space as the thousands separator.
            Assert.Equal("1 200", Text("Map1Best"));
            Assert.True(Active("Map1Completed"));
            Assert.Equal("25", Text("Map2Percent"));
            run.Do("show");
            Assert.Contains("animator Map3PlayAnimator: EntryMapPlayButtonLockedAnimation", run.Output);
            // The screen opens with map two's play button selected, not map one's.
            Assert.Equal("PlayMap2Button", EventSystem.current.currentSelectedGameObject.name);

            // Clicking the locked third map keeps the map-entry scene.
            run.Do("click PlayMap3Button", "wait 1");
            Assert.Equal("MapEntryScene", Scene());

            run.Do("click PlayMap2Button", "wait 1");
            // Playing map two asks for MAP_A and selects E1's second map.
            Assert.True(Asked(run, "MAP_A"));
            Assert.True(GameRun.MapOf("E1", 1).MapID.Equals(UserDataManager.GameSession_SelectedMapID));
        }

        [Fact]
        public void TheLeaderboardPanelStaysClosedAndPauseGoesBackToTheMenu() {
            using GameRun run = Menu();
            run.Do("click PlayButton", "wait 1");
            // Calls the leaderboard button's handler directly; two seconds later the panel is
            // still inactive.
            Find<MapEntrySceneUIController>("Map Entry").OnOpenLBDetailsButtonClick(0);
            run.Do("wait 2");
            Assert.False(Active("LBPanel"));

            // UIMenu leaves the map-entry screen for the menu.
            run.Do("press UIMenu", "wait 1");
            Assert.Equal("MenuScene", Scene());
        }
    }
}
