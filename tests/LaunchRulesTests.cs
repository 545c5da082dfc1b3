/*
 * Checks launch-time rules: which calendar item becomes the map of the moment, when a new one is
 * flagged and saved, how per-day bests are kept, how the session tracks the last played map, and
 * how an unreadable save comes back as null. Day builds a minimal day, and Calendar builds a
 * map-entry library from fresh scriptable objects, setting its fields by name through Build.Set
 * before running its map-of-the-moment setup. Tests that read or write saved data boot a GameRun,
 * whose own temp folder keeps their files apart; the calendar and best-per-day tests run without
 * one.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using Host;
using UnityEngine;
using Xunit;

namespace Game.Tests {
    public class LaunchRulesTests {
        /// <summary>
        /// Both money arguments get total, so the day's current and total money match; the other
        /// counts are zero and the shop and influencer lists are empty.
        /// </summary>
        private static MapDayModel Day(int index, long total) {
            return new MapDayModel(index, total, total, 0, 0, new List<ShopModel>(), new List<InfluencerModel>());
        }

        /// <summary>
        /// Each tuple becomes one calendar item for entry E1 whose map carries the given ID, so the
        /// asserts can tell by ID which item was picked.
        /// </summary>
        private static MapEntryConfigLibrarySO Calendar(params (int month, int day, string mapId)[] items) {
            List<MotMCalendarItem> calendar = new List<MotMCalendarItem>();
            foreach ((int month, int day, string mapId) in items) {
                // A fresh config and map for each item, so no two items share a map ID.
                MapOfTheMomentConfigSO motm = ScriptableObject.CreateInstance<MapOfTheMomentConfigSO>();
                motm.EntryID = "E1";
                motm.MapConfig = ScriptableObject.CreateInstance<MapConfigSO>();
                motm.MapConfig.MapID = new MapID(mapId);
                MotMCalendarItem item = new MotMCalendarItem();
                Build.Set(item, "_month", month);
                Build.Set(item, "_day", day);
                Build.Set(item, "_MotMConfigSO", motm);
                calendar.Add(item);
            }
            MapEntryConfigLibrarySO library = ScriptableObject.CreateInstance<MapEntryConfigLibrarySO>();
            Build.Set(library, "MotMCalendar", calendar);
            // Runs only after MotMCalendar is in place; the asserts read MapOfTheMomentMapConfig
            // straight after this call.
            library.SetupMapOfTheMoment();
            return library;
        }

        [Fact]
        public void TheMapOfTheMomentIsTheLatestCalendarItemOnOrBeforeToday() {
            // Uses the real clock, so the items are placed relative to today's month rather than
            // at fixed dates.
            DateTime today = DateTime.Now;
            // Wraps December to January: month 12 gives 12 % 12 + 1 = 1, and month 5 gives 6.
            int nextMonth = today.Month % 12 + 1;
            // Wraps January back to December: month 1 gives (1 + 10) % 12 + 1 = 12, and month 5
            // gives 4.
            int previousMonth = (today.Month + 10) % 12 + 1;

            // An item dated today is taken over the earlier month's, and next month's is not yet
            // due.
            Assert.Equal("TODAY", Calendar((previousMonth, 15, "EARLIER"), (today.Month, today.Day, "TODAY"), (nextMonth, 1, "LATER")).MapOfTheMomentMapConfig.MapID.ID);
            // With no item for today, the latest earlier item is taken and next month's is passed
            // over.
            Assert.Equal("EARLIER", Calendar((previousMonth, 28, "EARLIER"), (nextMonth, 5, "LATER")).MapOfTheMomentMapConfig.MapID.ID);
            // Back over the months, past January to December, until the year wraps round.
            Assert.Equal("LATER", Calendar((nextMonth, 5, "LATER")).MapOfTheMomentMapConfig.MapID.ID);
            // An empty calendar names none (the search for an earlier month ends).
            Assert.Null(Calendar().MapOfTheMomentMapConfig);
        }

        [Fact]
        public void ANewMapOfTheMomentIsFlaggedAndSaved() {
            using GameRun run = new GameRun().Boot("wait 1");
            // Marking the current map of the moment as launched clears the notify flag; the
            // relaunch then shows that the cleared flag was saved.
            UserDataManager.UpdateGameData_HasLaunchedMapOfTheMoment();
            Assert.False(UserDataManager.GameData_ShouldNotifyNewMapOfTheMoment);

            run.Relaunch("wait 1");
            Assert.False(UserDataManager.GameData_ShouldNotifyNewMapOfTheMoment);

            // Before the first frame of the next launch, the calendar names another map.
            run.Relaunch();
            // Main's library is reached through its field, so the calendar edited below is the one
            // this launch goes on to use.
            Main main = UnityEngine.Object.FindObjectOfType<Main>();
            MapEntryConfigLibrarySO library = GameRun.Get<MapEntryConfigLibrarySO>(main, "_mapEntryConfigLibrarySO");
            MotMCalendarItem item = GameRun.Get<List<MotMCalendarItem>>(library, "MotMCalendar")[0];
            MapConfigSO other = ScriptableObject.CreateInstance<MapConfigSO>();
            other.MapID = new MapID("OTHER");
            item.MapOfTheMomentConfig.MapConfig = other;
            // One frame after the edit, the map of the moment differs from the one marked as
            // launched, so the flag is expected to be set.
            run.Do("wait 1");
            Assert.True(UserDataManager.GameData_ShouldNotifyNewMapOfTheMoment);

            // The flag set by the changed map is saved too, and is still set after another launch.
            run.Relaunch("wait 1");
            Assert.True(UserDataManager.GameData_ShouldNotifyNewMapOfTheMoment);
        }

        [Fact]
        public void EachBestPerDayKeepsTheBestRunThatReachedThatDay() {
            MapID id = new MapID("A");
            // The completion starts with a single day at 50 as the best for index 0.
            MapCompletion completion = new MapCompletion(id, new List<MapDayModel> { Day(0, 50) });

            // 40 at day 0 is below 50, so nothing changes and the call returns false.
            Assert.False(completion.CheckLastAndUpdateAsBestIfNeeded(new List<MapDayModel> { Day(0, 40) }));
            // This run reaches day 1, so it counts as better even though its day 0 total of 30 is
            // lower; day 1's best becomes 90.
            Assert.True(completion.CheckLastAndUpdateAsBestIfNeeded(new List<MapDayModel> { Day(0, 30), Day(1, 90) }));
            // A one-day run of 60 beats day 0's best of 50, so the bests of the two days now come
            // from different runs.
            Assert.True(completion.CheckLastAndUpdateAsBestIfNeeded(new List<MapDayModel> { Day(0, 60) }));

            // Day 0 holds 60 from the third run and day 1 holds 90 from the second; MaxTotalMoney
            // reads 90, and an index no run reached reads as 0.
            Assert.Equal(60, completion.GetBestTotalMoneyAtIndex(0));
            Assert.Equal(90, completion.GetBestTotalMoneyAtIndex(1));
            Assert.Equal(90, completion.MaxTotalMoney);
            Assert.Equal(0, completion.GetBestTotalMoneyAtIndex(2));
        }

        [Fact]
        public void TheSessionKeepsThePlayedDaysOfTheLastMap() {
            using GameRun run = new GameRun().Boot("wait 1");
            MapConfigSO map = GameRun.MapOf("E1", 0);
            // Starts a session on the first E1 map, which the saves below fill in.
            UserDataManager.StartPlayingANewMap(map.MapID);
            UserDataManager.UpdateSavedGame("E1", map.MapID, Day(0, 20));
            UserDataManager.UpdateSavedGame("E1", map.MapID, Day(1, 45));
            // A second save at day index 1 replaces that day rather than adding one, so the last
            // index stays 1 and the day's money, also the best there, is 50.
            UserDataManager.UpdateSavedGame("E1", map.MapID, Day(1, 50));
            Assert.Equal(1, UserDataManager.GameSession_LastPlayedMapLastDayIndex);
            Assert.Equal(50, UserDataManager.GetLastPlayedMapDayAtIndex(1).CurrentTotalMoney);
            Assert.Equal(50, UserDataManager.GetMapBestTotalMoneyAtIndex("E1", map.MapID, 1));

            // After quitting, the session still counts as quit while playing, and
            // UpdateLastReloadedDayIndex(0) moves the last day index back to 0.
            UserDataManager.QuitPlayingAMap();
            UserDataManager.UpdateLastReloadedDayIndex(0);
            Assert.True(UserDataManager.GameSession_HasQuitWhilePlaying);
            Assert.Equal(0, UserDataManager.GameSession_LastPlayedMapLastDayIndex);

            // A day of another map than the one being played resets the session.
            UserDataManager.UpdateSavedGame("E1", GameRun.MapOf("E1", 2).MapID, Day(1, 10));
            // The save was for the third E1 map, not the one started, so the last played map is
            // expected to be gone and the mismatch written to the captured output.
            Assert.Null(UserDataManager.GameSession_LastPlayedMap);
            Assert.Contains("LastPlayedMap is null || mapID does not match", run.Output);
        }

        [Fact]
        public void LoadingAMissingEmptyOrBrokenSaveGivesNothing() {
            using GameRun run = new GameRun().Boot("wait 1");
            // A name with no file in the data folder yields null.
            Assert.Null(SaveGameHelper.Load<Vrs>(SaveGameFormat.Binary, SaveGameContainer.File, "none.bin"));

            File.WriteAllBytes(run.PathOf("empty.bin"), new byte[0]);
            // A zero-byte file yields null as well.
            Assert.Null(SaveGameHelper.Load<Vrs>(SaveGameFormat.Binary, SaveGameContainer.File, "empty.bin"));

            File.WriteAllText(run.PathOf("broken.bin"), "not a save");
            // Text that is not a binary save yields null and writes an error line.
            Assert.Null(SaveGameHelper.Load<Vrs>(SaveGameFormat.Binary, SaveGameContainer.File, "broken.bin"));
            Assert.Contains("Error:", run.Output);

            // A file that names another type than the save's is refused before that type is made.
            using (FileStream file = File.Create(run.PathOf("other.bin"))) {
                // A well-formed BinaryFormatter stream whose only difference from a save is the
                // type it holds.
                new BinaryFormatter().Serialize(file, new List<int> { 1 });
            }
            Assert.Null(SaveGameHelper.Load<Vrs>(SaveGameFormat.Binary, SaveGameContainer.File, "other.bin"));
            // The refusal names that type in the captured output.
            Assert.Contains("Type not allowed in a save: System.Collections.Generic.List", run.Output);
        }
    }
}
