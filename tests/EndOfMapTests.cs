/*
 * Plays whole launches of the game through GameRun scripts of clicks, taps and waits in simulated
 * seconds, then checks what the end of a map brings: the win and lost panels, the back panel with
 * its saved days, the manual with its solution page, the objective display and the menu after a
 * win. Most tests start from Resume, a launch resumed on one of E1's maps after saved days, or
 * from GoalReached, which adds a played day that crosses the money goal. Assertions find objects
 * in the live scene by GameObject name through GameRun's static Active and Text, so renaming an
 * object in the game breaks them. Each run is disposed at the end of its using block before the
 * next one starts.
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

    /// <summary>The end of a map (money goal, last day), the back panel and its saved days, the manual and its solution.</summary>
    public class EndOfMapTests {
        //## Helpers

        /// <summary>
        /// A launch that resumes E1's map at index after the given days (money, total at each end),
        /// with a HorizontalLine shop on both placeholders: each walker pays 4 at each shop it enters.
        /// A best above 0 records a finished run of that total first.
        /// </summary>
        private static GameRun Resume(int index, long best, params (long money, long total)[] days) {
            return GameRun.Resume(index, best, days.Select((d, i) => new MapDayModel(i + 1, d.money, d.total, 0, 0,
                new List<ShopModel> { new ShopModel(1, ShopTypeEnum.HorizontalLine, 0), new ShopModel(2, ShopTypeEnum.HorizontalLine, 0) }, new List<InfluencerModel>())).ToArray());
        }

        /// <summary>Resumes E1's map at index at day 2 with a total a little under its goal, then plays until the win panel listens and its cutscene has played.</summary>
        private static GameRun GoalReached(int index, long total) {
            // One saved day ending at money 60 and the given total, with no best recorded; Play
            // then starts day 2, and for the totals used below twelve simulated seconds are enough
            // to cross the goal.
            GameRun run = Resume(index, 0, (60, total));
            return run.Do("click PlayButton", "wait 12");
        }

        private static string Scene => SceneManager.GetActiveScene().name;

        //## Jobs

        [Fact]
        public void TheMoneyGoalReachedDuringADayPausesAndTheWinPanelChainsOrGoesOn() {
            using (GameRun run = GoalReached(0, 170)) {
                Assert.True(Active("Won Panel"));
                // A time scale of 0 is the pause; accepting below brings it back to 1.
                Assert.Equal(0f, Time.timeScale);
                Assert.Equal("Goal reached!", Text("WonLongText"));
                Assert.Equal("5", Text("NextTotalDays"));
                Assert.Equal("400", Text("NextMoneyGoal"));
                // The win cutscene's timeline ends by handing the focus to the first choice.
                Assert.Equal("WinMusic", PersistenceManager.SoundManager.CurrentMusic.name);
                Assert.Equal("AcceptButton", EventSystem.current.currentSelectedGameObject.name);
                // The map's best total is saved at the win, before any choice, so it already
                // reaches map 0's goal of 180, the figure the later panels show for that map.
                Assert.True(UserDataManager.GetMapMaxTotalMoney("E1", GameRun.MapOf("E1", 0).MapID) >= 180);

                // Continue chain: the next milestone in the same scene, the day going on with its days kept.
                run.Do("click AcceptButton", "wait 1");
                Assert.False(Active("Won Panel"));
                Assert.Equal("MAP_A", Scene);
                Assert.Equal(MapStateEnum.AtDay, Game.MapState);
                Assert.Equal(1f, Time.timeScale);
                Assert.Equal("Music_E1", PersistenceManager.SoundManager.CurrentMusic.name);
                Assert.Equal("5", Text("TotalDays"));
                Assert.Equal("2", Text("CurrentDay"));
                Assert.True(GameRun.MapOf("E1", 1).MapID.Equals(UserDataManager.GameSession_LastPlayedMap.MapID));
                Assert.Single(UserDataManager.GameSession_LastPlayedMap.Days);
            }
            // 390 is 10 under 400, the next goal that the first run's panel announced; this
            // milestone's win leads to another scene instead.
            using (GameRun run = GoalReached(1, 390)) {
                // Normal chain: a winning sentence, then the next map's scene.
                Assert.Equal("Goal reached! The shops are buzzing.", Text("WonLongText"));
                Assert.Equal("Next map", Text("AcceptLabel"));
                run.Do("click AcceptButton", "wait 4");
                Assert.Equal("MAP_C", Scene);
                Assert.True(GameRun.MapOf("E1", 2).MapID.Equals(UserDataManager.GameSession_SelectedMapID));
            }
            // Continuing without accepting dismisses the panel and lets day 2 run on, so by day 3
            // the total has grown beyond 190.
            using (GameRun run = GoalReached(0, 170)) {
                run.Do("click WonContinueButton", "wait 25");
                Assert.False(Active("Won Panel"));
                Assert.Equal("3", Text("CurrentDay"));
                Assert.True(long.Parse(Text("TotalMoney")) > 190);
            }
        }

        [Fact]
        public void AWinAtTheLastDayShowsTheScoresThenReplayOpensTheBackPanelOrSkipLeaves() {
            // A best of 200 is recorded first, and two saved days put the launch at day 3 with a
            // total of 175; the 25 seconds play that day to its end, where the panel shows the
            // recorded best and the goal but no accept choice.
            using (GameRun run = Resume(0, 200, (60, 100), (70, 175))) {
                run.Do("click PlayButton", "wait 25");
                Assert.True(Active("Won Panel"));
                Assert.Equal("200", Text("WonBestTotalMoney"));
                Assert.Equal("180", Text("WonMoneyGoal"));
                Assert.False(Active("AcceptButton"));
                // The panel's total is read only after five more seconds, once it matches the
                // HUD's TotalMoney.
                run.Do("wait 5");
                Assert.Equal(Text("TotalMoney"), Text("WonTotalMoney"));

                // Replay swaps the win panel for the back panel, which then offers no resume.
                run.Do("click ReplayButton", "wait 1");
                Assert.False(Active("Won Panel"));
                Assert.True(Active("Back Panel"));
                Assert.False(Active("ResumeButton"));
            }
            using (GameRun run = Resume(0, 200, (60, 100), (70, 175))) {
                run.Do("click PlayButton", "wait 25", "wait 1", "click WonSkipButton", "wait 3");
                Assert.Equal("MenuScene", Scene);
            }
        }

        [Fact]
        public void ALossAtTheLastDayShowsTheLostPanelThenRetryOpensTheBackPanel() {
            using GameRun run = Resume(0, 0, (60, 20), (70, 40));
            // Totals of 20 and 40 stay far from the goal of 180, so the last day ends in a loss.
            run.Do("click PlayButton", "wait 25");
            Assert.True(Active("Lost Panel"));
            Assert.Equal("The money ran short this time.", Text("LostLongText"));
            Assert.Equal("Try another plan.", Text("LostSideText"));
            Assert.Equal("180", Text("LostMoneyGoal"));
            long total = long.Parse(Text("TotalMoney"));
            // The percent is the total as a whole percent of 180, cut down by integer division: a
            // total of 90 gives 9000 / 180 = 50, a total of 100 gives 55.
            Assert.Equal((total * 100 / 180).ToString(), Text("LostPercent"));

            run.Do("wait 5");
            // After five seconds the focus rests on the skip button, which on this panel opens the
            // back panel instead of leaving the map.
            Assert.Equal("LostSkipButton", EventSystem.current.currentSelectedGameObject.name);
            run.Do("click LostSkipButton", "wait 1");
            Assert.False(Active("Lost Panel"));
            Assert.True(Active("Back Panel"));
            Assert.False(Active("ResumeButton"));
        }

        [Fact]
        public void TheBackPanelPausesListsTheSavedDaysRestartsFromOneAndQuits() {
            using GameRun run = Resume(1, 0, (60, 20), (80, 50));
            // The first shop upgraded (15), which the restart from the last saved day undoes.
            run.Do("tap -3 1", "tap -3 2.4");
            Assert.Equal(1, Game.ShopPlaceHolders[0].Shop.ShopLevel);

            run.Do("click BackButton", "wait 1");
            Assert.Equal(0f, Time.timeScale);
            Assert.True(Active("ResumeButton"));
            // The saved days are found by object name and sorted, so their order on screen is not
            // asserted; day 3, the day being played, is the one selected on opening.
            Assert.Equal(new[] { "1", "2", "3" }, Engine.LiveComponents().OfType<TMP_Text>().Where(t => t.gameObject.name == "SavedDayNumber").Select(t => t.text).OrderBy(t => t));
            // Each entry shows the state at the start of its day, the end of the day before: day 3
            // holds the (80, 50) of the second saved day, and 12 is 50 × 100 / 400 cut to a whole
            // number, as 5 is 20 × 100 / 400 for day 2.
            Assert.Equal(new[] { "3", "80", "50", "12" }, new[] { Text("SelectedDayNumber"), Text("SelectedDayMoney"), Text("SelectedDayTotalMoney"), Text("SelectedDayPercent") });
            run.Do("click PreviousDayButton", "wait 1");
            Assert.Equal(new[] { "2", "60", "20", "5" }, new[] { Text("SelectedDayNumber"), Text("SelectedDayMoney"), Text("SelectedDayTotalMoney"), Text("SelectedDayPercent") });
            run.Do("click PreviousDayButton", "wait 1");
            Assert.Equal(new[] { "1", "20", "0", "0" }, new[] { Text("SelectedDayNumber"), Text("SelectedDayMoney"), Text("SelectedDayTotalMoney"), Text("SelectedDayPercent") });

            run.Do("click ResumeButton", "wait 1");
            Assert.False(Active("Back Panel"));
            // Resume must clear both the controller's pause flag and the time scale.
            Assert.False(Game.GetComponent<GameUIController>().GameIsPaused);
            Assert.Equal(1f, Time.timeScale);

            // Restarting reloads day 3 as saved, so the level bought with the two taps is gone and
            // the money is back to 80.
            run.Do("click BackButton", "wait 1", "click RestartButton", "wait 2");
            Assert.False(Active("Back Panel"));
            Assert.Equal(0, Game.ShopPlaceHolders[0].Shop.ShopLevel);
            Assert.Equal("80", Text("Money"));
            Assert.Equal("3", Text("CurrentDay"));

            // A day later the list has grown at the same scroll position: the panel shows the new day, which Restart rebuilds.
            run.Do("click PlayButton", "wait 25", "click BackButton", "wait 1");
            Assert.Equal("4", Text("SelectedDayNumber"));
            string money = Text("SelectedDayMoney");
            run.Do("click RestartButton", "wait 2");
            Assert.Equal(new[] { "4", money }, new[] { Text("CurrentDay"), Text("Money") });

            // Quitting through the panel goes to the menu and leaves the quit-while-playing flag
            // false.
            run.Do("click BackButton", "wait 1", "click QuitButton", "wait 3");
            Assert.Equal("MenuScene", Scene);
            Assert.False(UserDataManager.GameSession_HasQuitWhilePlaying);
        }

        [Fact]
        public void TheManualDiscoversItsPagesOneByOneThenPlaysTheMapsSolution() {
            using GameRun run = Resume(0, 0, (60, 20));
            run.Do("click ManualButton", "wait 1");
            // Opening the manual pauses, as the back panel does.
            Assert.Equal(0f, Time.timeScale);
            Assert.True(Active("Manual Page 1"));
            run.Do("click ContinueButton", "wait 0.5", "click ContinueButton", "wait 0.5");
            Assert.True(Active("Manual Page 3"));
            // The discovered index counts from 0: page 3 gives 2.
            Assert.Equal(2, UserDataManager.GameData_ManualDiscoveredIndex);

            run.Do("click ContinueButton", "wait 0.5");
            Assert.True(Active("Soluce Page"));
            Assert.True(Active("SpoilerAlert"));
            // The second Continue on the solution page plays it through its three steps within
            // four seconds, shows both hints and hides Continue.
            run.Do("click ContinueButton", "wait 4");
            Assert.False(Active("ContinueButton"));
            Assert.Equal("3/3", Text("SoluceStep"));
            Assert.True(Active("Soluce Hint 1") && Active("Soluce Hint 2"));

            run.Do("click ManualResumeButton", "wait 1");
            Assert.False(Active("Manual Panel"));
            Assert.Equal(1f, Time.timeScale);

            // Every page discovered is saved: the next launch opens the manual on the solution page.
            run.Relaunch("wait 8", "click ManualButton", "wait 1");
            Assert.True(Active("Soluce Page"));
        }

        [Fact]
        public void TheObjectiveButtonShowsTheMapsObjectiveForAWhile() {
            using GameRun run = Resume(0, 0, (60, 20));
            // Four seconds pass first; one second after the click the objective shows the goal of
            // 180 fully opaque, and three seconds later it has faded out.
            run.Do("wait 4", "click ObjectiveButton", "wait 1");
            TMP_Text objective = Engine.LiveComponents().OfType<TMP_Text>().First(t => t.gameObject.name == "Objective");
            Assert.Equal("180", Text("Objective"));
            Assert.Equal(1f, objective.alpha);
            run.Do("wait 3");
            Assert.Equal(0f, objective.alpha);
        }

        [Fact]
        public void AfterAWinTheMenuAndTheMapEntryScreenShowTheMapCompletedAndItsBest() {
            using GameRun run = GoalReached(0, 170);
            // The HUD total is read at the win, while the panel keeps time stopped, and must
            // reappear as the map's best on the entry screen.
            string best = Text("TotalMoney");
            run.Do("click WonSkipButton", "wait 3");
            Assert.Equal("MenuScene", Scene);
            // The menu shows the entry titled Old Town with its completed mark.
            Assert.Equal("Old Town", Text("EntryTitle"));
            Assert.True(Active("Completed"));

            run.Do("click PlayButton", "wait 1");
            Assert.Equal(best, Text("Map1Best"));
            Assert.True(Active("Map1Completed"));
        }

        [Fact]
        public void TheWinPanelOfTheMapOfTheMomentShowsItsMissingMoneyGoalAsInfinite() {
            using GameRun run = new GameRun().Boot("wait 1");
            // Finish stores TUTO01's first map as played to its money goal, in the saved data that
            // the relaunch reads.
            Finish("TUTO01", MapOf("TUTO01", 0), MapOf("TUTO01", 0).TotalMoneyGoal);
            // After opening the map of the moment and three taps at x -3, three days are played;
            // the win panel then shows ∞ for that map's missing money goal.
            run.Relaunch("wait 6", "click MapOfTheMomentButton", "wait 1", "click PlayMotMButton", "wait 30", "tap -3 1", "tap -3 3.4", "tap -3 2.4",
                "click PlayButton", "wait 25", "click PlayButton", "wait 25", "click PlayButton", "wait 30");
            Assert.True(Active("Won Panel"));
            Assert.Equal("∞", Text("WonMoneyGoal"));
        }

        //## Rules

        [Fact]
        public void TheWinPanelOffersOnlyTheChoicesTheMapAllows() {
            // The last milestone has no next one to accept.
            using (GameRun run = GoalReached(2, 250)) {
                Assert.Equal(new[] { false, true, true }, new[] { Active("AcceptButton"), Active("WonContinueButton"), Active("WonSkipButton") });
                Assert.False(Active("Next Milestone"));
            }
            // A map that is not continuable can't be played on past its goal.
            using (GameRun run = Resume(2, 0, (60, 250))) {
                // Changing MapConfig after the launch and before Play is enough for the win panel
                // to read the new setting.
                Game.MapConfig.Continuable = false;
                run.Do("click PlayButton", "wait 8", "wait 1");
                Assert.Equal(new[] { false, false, true }, new[] { Active("AcceptButton"), Active("WonContinueButton"), Active("WonSkipButton") });
            }
            // Forced to accept, the player has the next milestone alone.
            using (GameRun run = Resume(0, 0, (60, 170))) {
                Game.MapConfig.ForceToAccept = true;
                run.Do("click PlayButton", "wait 8", "wait 1");
                Assert.Equal(new[] { true, false, false }, new[] { Active("AcceptButton"), Active("WonContinueButton"), Active("WonSkipButton") });
            }
        }
    }
}
