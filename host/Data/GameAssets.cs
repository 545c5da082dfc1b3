// The game's ScriptableObject data in its plainest working form (the asset files are not in the
// repository): settings, the map entries and the map-of-the-moment calendar, audio, sprites,
// sentences, cutscenes and achievements. Built afresh at each launch.
using System.Collections.Generic;
using DG.DeAudio;
using UnityEngine;
using UnityEngine.Audio;

namespace Host {
    internal sealed class GameAssets {
        public SettingsSO Settings;
        public MapEntryConfigLibrarySO MapEntryConfigLibrary;
        public PrefabLibrarySO PrefabLibrary;
        public SpriteLibrarySO SpriteLibrary;
        public AudioSO Audio;
        public CutsceneLibrarySO CutsceneLibrary;
        public SentenceLibrarySO SentenceLibrary;
        public AchievementsSO Achievements;

        public static GameAssets Create() {
            GameAssets assets = new GameAssets();
            assets.Settings = CreateSettings();
            assets.MapEntryConfigLibrary = CreateMapEntryLibrary();
            assets.PrefabLibrary = Build.Asset<PrefabLibrarySO>("PrefabLibrarySO");
            Prefabs.Fill(assets.PrefabLibrary);
            assets.SpriteLibrary = Build.Asset<SpriteLibrarySO>("SpriteLibrarySO");
            foreach (string occupancy in new[] { "Low", "MediumLow", "MediumHigh", "High" }) {
                Build.Set(assets.SpriteLibrary, "_occupancy_" + occupancy, new Sprite { name = "Occupancy_" + occupancy });
            }
            assets.Audio = CreateAudio();
            assets.CutsceneLibrary = Build.Asset<CutsceneLibrarySO>("CutsceneLibrarySO");
            Prefabs.FillCutscenes(assets.CutsceneLibrary);
            assets.SentenceLibrary = CreateSentences();
            assets.Achievements = CreateAchievements();
            return assets;
        }

        private static SettingsSO CreateSettings() {
            SettingsSO settings = Build.Asset<SettingsSO>("SettingsSO");
            settings.TimeScaleDaySpeed = new[] { 1f, 2f, 4f };
            settings.UnLockMapEntryIndex = 0;
            settings._emitterTypeColors = new[] { Color.white, Color.blue, Color.cyan, Color.grey };
            settings._emitterTypeFrequencyLineColors = new[] { Color.white, Color.blue, Color.cyan, Color.grey };
            settings.HighlightColor = new Color(1f, 0.8f, 0.2f, 1f);
            settings.DarkGrayColor = new Color(0.25f, 0.25f, 0.25f, 1f);
            settings.ShopBrowserItem_BGColor = Color.white;
            settings.ShopBrowserItem_ManagedColor = Color.cyan;
            settings.EntryMapCompleted_BGColor = new Color(0.6f, 0.9f, 0.6f, 1f);
            settings.NegativeColor = new Color(0.9f, 0.2f, 0.2f, 1f);
            settings.RainSettings = new[] { new RainSettings { SoundVolume = 0.5f, Quantity = 20, Angle = 10f, Speed = 8f, ScaleY = 1f, ThunderRiskPct = 0.3f, Alpha = 0.6f } };
            settings.SnowSettings = new[] { new SnowSettings { Angle = 5f, Quantity = 30f, Speed = 1f, NoiseStrength = 0.3f, Position = new Vector3(0f, 6f, 0f) } };
            settings.ThunderPositions = new[] { new Vector2(0f, 4f) };
            settings.ShootingStarSprites = new[] { new Sprite { name = "ShootingStar" } };
            return settings;
        }

        //## Map entries

        private static MapEntryConfigLibrarySO CreateMapEntryLibrary() {
            MapConfigSO tutorial = Map("TUTO", MilestoneEnum.None, "MAP_TUTO", new long[] { 30, 80 }, 20, MapChainingEnum.None);
            tutorial.SolucePrefab = Prefabs.Solution("Soluce_TUTO", (1, ShopTypeEnum.HorizontalLine, 0), (2, ShopTypeEnum.Rectangle, 0));
            MapEntryConfigSO tutorialEntry = Entry("TUTO01", "Tutorial", tutorial);

            MapConfigSO first = Map("A", MilestoneEnum.None, "MAP_A", new long[] { 40, 100, 180 }, 20, MapChainingEnum.Continue);
            MapConfigSO second = Map("A", MilestoneEnum.None + 1, "MAP_A", new long[] { 40, 100, 180, 280, 400 }, 20, MapChainingEnum.Normal);
            first.SolucePrefab = Prefabs.Solution("Soluce_A_0", (1, ShopTypeEnum.HorizontalLine, 0), (2, ShopTypeEnum.Square, 0), (1, ShopTypeEnum.HorizontalLine, 1));
            second.SolucePrefab = Prefabs.Solution("Soluce_A_1", (2, ShopTypeEnum.Square, 0), (1, ShopTypeEnum.Triangle, 0), (2, ShopTypeEnum.Square, 1));
            MapConfigSO third = Map("A", MilestoneEnum.None + 2, "MAP_C", new long[] { 60, 150, 260 }, 30, MapChainingEnum.None);
            third.AllowAwaitingAction = false;
            MapEntryConfigSO townEntry = Entry("E1", "Old Town", first, second, third);

            MapConfigSO ofTheMoment = Map("MOTM", MilestoneEnum.None, "MAP_MOTM", new long[] { 50, 120, 200 }, 20, MapChainingEnum.None);
            Build.Set(ofTheMoment, "_lastDailyGoalIsObjective", false);
            MapOfTheMomentConfigSO motm = Build.Asset<MapOfTheMomentConfigSO>("MotM_Default");
            motm.EntryID = townEntry.ID;
            motm.MapConfig = ofTheMoment;
            motm.CalendarEventType = CalendarSpecialEventTypeEnum.Default;

            MotMCalendarItem item = new MotMCalendarItem();
            Build.Set(item, "_month", 1);
            Build.Set(item, "_day", 1);
            Build.Set(item, "_MotMConfigSO", motm);

            MapEntryConfigLibrarySO library = Build.Asset<MapEntryConfigLibrarySO>("MapEntryConfigLibrarySO");
            Build.Set(library, "_mapEntryConfigs", new List<MapEntryConfigSO> { tutorialEntry, townEntry });
            Build.Set(library, "MotMCalendar", new List<MotMCalendarItem> { item });
            return library;
        }

        private static MapConfigSO Map(string id, MilestoneEnum milestone, string sceneName, long[] dailyGoals, long startingMoney, MapChainingEnum chainType) {
            MapConfigSO map = Build.Asset<MapConfigSO>("MapConfig_" + id + "_" + (int)milestone);
            map.MapID = new MapID(id, milestone);
            map.SceneName = sceneName;
            map.DailyGoals = new List<long>(dailyGoals);
            map.StartingMoney = startingMoney;
            map.StartingNbFreeShop = 1;
            map.AllowAwaitingAction = true;
            map.Continuable = true;
            map.ChainType = chainType;
            return map;
        }

        private static MapEntryConfigSO Entry(string id, string title, params MapConfigSO[] maps) {
            MapEntryConfigSO entry = Build.Asset<MapEntryConfigSO>("MapEntryConfig_" + id);
            Build.Set(entry, "_title", title);
            entry.ID = id;
            entry.Vignette = new Sprite { name = "Vignette_" + id };
            entry.Music = Clip("Music_" + id, 120f);
            entry.MilestonedMaps = new List<MapConfigSO>(maps);
            return entry;
        }

        //## Audio

        private static AudioSO CreateAudio() {
            AudioSO audio = Build.Asset<AudioSO>("AudioSO");
            audio.MenuMusic = Clip("MenuMusic", 120f);
            audio.WinMusic.clip = Clip("WinMusic", 60f);
            audio.WinMusic.groupId = DeAudioGroupId.MUSIC;
            audio.LostMusic.clip = Clip("LostMusic", 60f);
            audio.LostMusic.groupId = DeAudioGroupId.MUSIC;
            foreach (System.Reflection.FieldInfo field in typeof(AudioSO).GetFields()) {
                if (field.FieldType == typeof(Sound)) {
                    ((Sound)field.GetValue(audio)).Clip.clip = Clip(field.Name, 0.5f);
                }
            }
            audio.Mixer = new AudioMixer { name = "Mixer" };
            audio.Mixer.AddSnapshot("Day");
            audio.Mixer.AddSnapshot("Night");
            return audio;
        }

        private static AudioClip Clip(string name, float length) {
            return new AudioClip { name = name, length = length };
        }

        //## Sentences and achievements

        private static SentenceLibrarySO CreateSentences() {
            SentenceLibrarySO library = Build.Asset<SentenceLibrarySO>("SentenceLibrarySO");
            library.TutorialWinningSentence = Winning("tuto");
            Build.Set(library, "_winningSentences", new List<WinningSentenceSO> { Winning("1") });

            WinContinuingSentenceSO continuing = Build.Asset<WinContinuingSentenceSO>("WinContinuingSentence_1");
            continuing.ShortKey = Key("sentences/continue_short_1");
            continuing.NextKey = Key("sentences/continue_next_1");
            continuing.SideKey = Key("sentences/continue_side_1");
            continuing.AcceptKey = Key("sentences/continue_accept_1");
            continuing.RefuseKey = Key("sentences/continue_refuse_1");
            Build.Set(library, "_winContinuingSentences", new List<WinContinuingSentenceSO> { continuing });

            LosingSentenceSO losing = Build.Asset<LosingSentenceSO>("LosingSentence_1");
            losing.LongKey = Key("sentences/lost_long_1");
            losing.SideKey = Key("sentences/lost_side_1");
            losing.TryAgainKey = Key("sentences/lost_try_again_1");
            Build.Set(library, "_losingSentences", new List<LosingSentenceSO> { losing });

            Build.Set(library, "_lightSentenceKeys", new List<LocalizedTranslationKey> { Key("sentences/light_1") });
            return library;
        }

        private static WinningSentenceSO Winning(string suffix) {
            WinningSentenceSO sentence = Build.Asset<WinningSentenceSO>("WinningSentence_" + suffix);
            sentence.LongKey = Key("sentences/win_long_" + suffix);
            sentence.BoxKey = Key("sentences/win_box_" + suffix);
            sentence.FootKey = Key("sentences/win_foot_" + suffix);
            return sentence;
        }

        private static LocalizedTranslationKey Key(string term) {
            LocalizedTranslationKey key = new LocalizedTranslationKey();
            Build.Set(key, "_key", term);
            return key;
        }

        private static AchievementsSO CreateAchievements() {
            AchievementsSO achievements = Build.Asset<AchievementsSO>("AchievementsSO");
            AchievementConfig credits = new AchievementConfig { Achievement = AchievementEnum.WatchedCreditsTillTheEnd, SteamID = "WATCHED_CREDITS" };
            Build.Set(achievements, "_achievements", new List<AchievementConfig> { credits });
            return achievements;
        }
    }
}
