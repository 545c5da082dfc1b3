using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Host;
using StandIn;
using TMPro;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests {
    /// <summary>
    /// Boots the real game in-process through the host's scene builders and the stand-in loop, on
    /// a temp data folder of its own, and feeds it typed commands.
    /// </summary>
    public sealed class GameRun : IDisposable {
        private readonly TextWriter _savedOut = Console.Out;
        private readonly TextWriter _savedError = Console.Error;
        private readonly StringWriter _out = new StringWriter();
        private readonly StringWriter _error = new StringWriter();
        private Shell _shell;

        public readonly string DataDir = Path.Combine(Path.GetTempPath(), "program-tests-" + Guid.NewGuid().ToString("N"));

        public GameRun() {
            Console.SetOut(_out);
            Console.SetError(_error);
        }

        /// <summary>Everything the game and the host printed (logs, show).</summary>
        public string Output => _out.ToString();

        /// <summary>The host's error lines (a scene no builder serves, a wrong command).</summary>
        public string Errors => _error.ToString();

        public GameRun Boot(params string[] commands) {
            _shell = new Shell(DataDir, _out);
            _shell.Start();
            Do(commands);
            return this;
        }

        public GameRun Do(params string[] commands) {
            foreach (string command in commands) {
                _shell.Execute(command);
            }
            return this;
        }

        /// <summary>Quits as the player does, then launches again on the same data folder.</summary>
        public GameRun Relaunch(params string[] commands) {
            Quit();
            _out.GetStringBuilder().Clear();
            _error.GetStringBuilder().Clear();
            return Boot(commands);
        }

        public void Quit() {
            if (_shell != null) {
                _shell.Quit();
                _shell = null;
            }
        }

        public string PathOf(string file) => Path.Combine(DataDir, file);

        public void Dispose() {
            Quit();
            Engine.Reset();
            Console.SetOut(_savedOut);
            Console.SetError(_savedError);
            if (Directory.Exists(DataDir)) {
                Directory.Delete(DataDir, true);
            }
        }

        /// <summary>Records a finished run of a map through UserDataManager's own calls, as GameController does at a win.</summary>
        public static void Finish(string entryId, MapConfigSO map, long total) {
            UserDataManager.StartPlayingANewMap(map.MapID);
            MapDayModel day = new MapDayModel(0, total, total, 0, 0, new List<ShopModel>(), new List<InfluencerModel>());
            UserDataManager.UpdateSavedGame(entryId, map.MapID, day);
            UserDataManager.UpdateSavedGame(entryId, map.MapID, day, isEndOfGame: true);
        }

        public static MapConfigSO MapOf(string entryId, int index) {
            return ScriptableObjectsManager.MapEntryConfigLibrary.GetMapEntry(entryId).MilestonedMaps[index];
        }

        /// <summary>
        /// A launch that resumes E1's map at index at its saved days (quit while playing), the tutorial entry beaten.
        /// A best above 0 records a finished run of that total first.
        /// </summary>
        public static GameRun Resume(int index, long best, params MapDayModel[] days) {
            GameRun run = new GameRun().Boot("wait 1");
            Finish("TUTO01", MapOf("TUTO01", 0), MapOf("TUTO01", 0).TotalMoneyGoal);
            MapConfigSO map = MapOf("E1", index);
            if (best > 0) {
                Finish("E1", map, best);
            }
            UserDataManager.StartPlayingANewMap(map.MapID);
            foreach (MapDayModel day in days) {
                UserDataManager.UpdateSavedGame("E1", map.MapID, day);
            }
            return run.Relaunch("wait 8");
        }

        public static GameController Game => UnityEngine.Object.FindObjectOfType<GameController>();

        public static IEnumerable<Transform> All => Engine.LoadedRoots().SelectMany(r => r.GetComponentsInChildren<Transform>(true));

        public static bool Active(string name) => All.Any(t => t.name == name && t.gameObject.activeInHierarchy);

        /// <summary>The text of the active text object named name, or null.</summary>
        public static string Text(string name) {
            return Engine.LiveComponents().OfType<TMP_Text>().FirstOrDefault(t => t.gameObject.name == name && t.isActiveAndEnabled)?.text;
        }

        /// <summary>A field of the game's (public or private), as the scene builders set it.</summary>
        public static T Get<T>(object target, string field) {
            FieldInfo f = Build.FindField(target.GetType(), field) ?? throw new MissingFieldException(target.GetType().Name, field);
            return (T)f.GetValue(target);
        }
    }
}
