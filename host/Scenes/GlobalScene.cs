// "GlobalScene", loaded additively by the loading screen: "Global Controllers" with the managers
// the registries hold, and the EventSystem with Rewired's input module. Both are kept across
// scene loads, as the packages on them do in Unity.
using DG.DeAudio;
using Rewired.Integration.UnityUI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Host {
    internal static class GlobalScene {
        public static void Build() {
            GameObject global = Host.Build.Obj("Global Controllers");
            SceneTransitionUIController transition = Host.Build.Add<SceneTransitionUIController>(global);
            GameObject canvas = Host.Build.UI("Scene Transition Canvas", global.transform);
            Image image = Host.Build.Add<Image>(Host.Build.UI("Scene Transition Image", canvas.transform));
            Host.Build.Set(transition, "_sceneTransitionCanvas", canvas);
            Host.Build.Set(transition, "_sceneTransitionImage", image);

            Host.Build.Add<DeAudioManager>(global);
            Host.Build.Add<SoundManager>(global);
            Host.Build.Add<StoreManager>(global);
            Host.Build.Add<LeaderboardManager>(global);
            Host.Build.Add<AchievementManager>(global);
            Host.Build.Add<NotificationManager>(global);
            CrashReporter crashReporter = Host.Build.Add<CrashReporter>(global);
            Host.Build.Set(crashReporter, "_isLoggingToFile", true);
            Object.DontDestroyOnLoad(global);

            GameObject eventSystem = Host.Build.Obj("EventSystem");
            Host.Build.Add<EventSystem>(eventSystem);
            Host.Build.Add<RewiredStandaloneInputModule>(eventSystem);
            Object.DontDestroyOnLoad(eventSystem);
        }
    }
}
