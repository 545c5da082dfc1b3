/*
 * Checks what a launch does with the data earlier launches left: a first start, a beaten tutorial,
 * a quit while playing a known or unknown map, saves read back, the error log file, sound
 * preferences and the exit at the end of a script. Most tests boot a GameRun, write state through
 * UserDataManager or PlayerPrefs, then Relaunch, which quits and starts again on the same temp
 * folder so that the new launch reads those files. The waits, in seconds, give the launch time to
 * pick and load its scene before the scene name is checked.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests {
    public class LaunchTests {
        [Fact]
        public void FirstLaunchInitialisesTheDataAndAsksForTheIntroAfterFourAndAHalfSeconds() {
            using GameRun run = new GameRun().Boot("wait 4");
            Assert.NotNull(PersistenceManager.SoundManager);
            Assert.NotNull(PersistenceManager.NotificationManager);
            Assert.True(UserDataManager.IsInitialized);
            Assert.True(File.Exists(run.PathOf("SavedGameSession.bin")));
            Assert.Equal("TUTO01", UserDataManager.GameSession_SelectedMapEntryID);
            Assert.NotEqual("Intro", SceneManager.GetActiveScene().name);

            run.Do("wait 1");
            Assert.Equal("Intro", SceneManager.GetActiveScene().name);
        }

        [Fact]
        public void LaunchAfterTheTutorialIsBeatenGoesToTheMenu() {
            using GameRun run = new GameRun().Boot("wait 1");
            MapConfigSO tutorial = GameRun.MapOf("TUTO01", 0);
            // Records a win at exactly the tutorial's goal, which the next launch reads as the
            // first milestoned map completed.
            GameRun.Finish("TUTO01", tutorial, tutorial.TotalMoneyGoal);

            // Five seconds gets past the point where the first launch switched scenes, so the
            // scene shown is this launch's choice.
            run.Relaunch("wait 5");
            Assert.True(UserDataManager.IsEntryFirstMilestonedMapCompleted(0));
            Assert.Equal("MenuScene", SceneManager.GetActiveScene().name);
        }

        [Fact]
        public void LaunchAfterQuittingWhilePlayingGoesBackToThatMap() {
            using GameRun run = new GameRun().Boot("wait 1");
            MapConfigSO tutorial = GameRun.MapOf("TUTO01", 0);
            GameRun.Finish("TUTO01", tutorial, tutorial.TotalMoneyGoal);
            MapConfigSO second = GameRun.MapOf("E1", 1);
            // Starting the second E1 map and not finishing it leaves that map in the session as
            // the one being played.
            UserDataManager.StartPlayingANewMap(second.MapID);

            run.Relaunch("wait 5");
            // The launch loads that map's scene and restores both the entry and the map selection
            // from the session.
            Assert.Equal(second.SceneName, SceneManager.GetActiveScene().name);
            Assert.Equal("E1", UserDataManager.GameSession_SelectedMapEntryID);
            Assert.True(second.MapID.Equals(UserDataManager.GameSession_SelectedMapID));
        }

        [Fact]
        public void LaunchAfterQuittingWhilePlayingAnUnknownMapResetsTheSession() {
            using GameRun run = new GameRun().Boot("wait 1");
            MapConfigSO tutorial = GameRun.MapOf("TUTO01", 0);
            GameRun.Finish("TUTO01", tutorial, tutorial.TotalMoneyGoal);
            // A map ID that the launch is not expected to find among the entries.
            UserDataManager.StartPlayingANewMap(new MapID("GONE"));

            run.Relaunch("wait 5");
            // The reset is logged, the quit flag is cleared, and with the tutorial beaten the
            // launch falls back to the menu.
            Assert.Contains("INVALID GameSession has been reset", run.Output);
            Assert.False(UserDataManager.GameSession_HasQuitWhilePlaying);
            Assert.Equal("MenuScene", SceneManager.GetActiveScene().name);
        }

        [Fact]
        public void SavesMadeInOneLaunchAreReadInTheNext() {
            using GameRun run = new GameRun().Boot("wait 1");
            // Three kinds of saved state: a game data flag, the manual index, and a finished run
            // of 70 on the first E1 map.
            UserDataManager.UpdateGameData_HasSeenIntro();
            UserDataManager.UpdateGameData_ManualDiscoveredIndex(3);
            MapConfigSO first = GameRun.MapOf("E1", 0);
            GameRun.Finish("E1", first, 70);

            run.Relaunch("wait 1");
            Assert.True(UserDataManager.GameData_HasSeenIntro);
            Assert.Equal(3, UserDataManager.GameData_ManualDiscoveredIndex);
            Assert.Equal(70, UserDataManager.GetMapMaxTotalMoney("E1", first.MapID));
            Assert.Equal("E1", ScriptableObjectsManager.MapEntryConfigLibrary.MapOfTheMomentEntryID);
        }

        [Fact]
        public void LoggedErrorsLandInTheCrashReportersFile() {
            using GameRun run = new GameRun().Boot("wait 1");
            DebugHelper.LogError("something broke");
            // The logged error is expected in log.log in the data folder, with an Error: prefix.
            Assert.Contains("Error: something broke", File.ReadAllText(run.PathOf("log.log")));
        }

        [Fact]
        public void SoundManagerReadsTheSoundPreferencesAtStart() {
            using GameRun run = new GameRun().Boot("wait 1");
            // Music off is written to PlayerPrefs; after the relaunch SoundManager is expected to
            // read it at start, while sound, not written here, reads as on.
            PlayerPrefs.SetInt(SoundManager.IS_MUSIC_ON, 0);
            PlayerPrefs.Save();

            run.Relaunch("wait 1");
            Assert.False(PersistenceManager.SoundManager.IsMusicOn);
            Assert.True(PersistenceManager.SoundManager.IsSoundOn);
        }

        [Fact]
        public void QuitAtTheEndOfInputRunsOnApplicationQuitAndExitsZero() {
            using GameRun run = new GameRun();
            string script = run.PathOf("script.txt");
            // GameRun does not create its data folder, and the script file is written into it.
            Directory.CreateDirectory(run.DataDir);
            File.WriteAllText(script, "wait 2\n");

            // Calls the host's entry point itself instead of Boot; the one-line script ends the
            // input, which quits, so exit code 0, the Application Quit log and uninitialised data
            // are expected.
            int code = Host.Program.Main(new[] { "--data", run.DataDir, "--script", script });
            Assert.Equal(0, code);
            Assert.Contains("Application Quit", run.Output);
            Assert.False(UserDataManager.IsInitialized);
        }
    }
}
