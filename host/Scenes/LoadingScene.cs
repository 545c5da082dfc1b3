// The first scene: one object with LoadingScreen and Main, holding the ScriptableObjects.
using UnityEngine;

namespace Host {
    internal static class LoadingScene {
        public static void Build() {
            GameObject loading = Host.Build.Obj("Loading Screen");
            Host.Build.Add<LoadingScreen>(loading);
            Main main = Host.Build.Add<Main>(loading);

            GameAssets assets = GameAssets.Create();
            Host.Build.Set(main, "_settingsSO", assets.Settings);
            Host.Build.Set(main, "_mapEntryConfigLibrarySO", assets.MapEntryConfigLibrary);
            Host.Build.Set(main, "_prefabLibrarySO", assets.PrefabLibrary);
            Host.Build.Set(main, "_spriteLibrarySO", assets.SpriteLibrary);
            Host.Build.Set(main, "_audioSO", assets.Audio);
            Host.Build.Set(main, "_cutsceneLibrarySO", assets.CutsceneLibrary);
            Host.Build.Set(main, "_sentenceLibrarySO", assets.SentenceLibrary);
            Host.Build.Set(main, "_achievementsSO", assets.Achievements);

            // Main's OnApplicationQuit (UserDataManager.Exit, SaveGameHelper.Exit) runs at exit, so
            // the object outlives the loading scene.
            Object.DontDestroyOnLoad(loading);
        }
    }
}
