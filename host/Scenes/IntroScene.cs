// "Intro": the cutscene's director with the two signals its timeline sends (the second clock, then
// the end), the Skip button, the "presents" text and the clock needle.
using TMPro;
using UnityEngine;
using UnityEngine.Playables;

namespace Host {
    internal static class IntroScene {
        /// <summary>When the timeline's signals come, in seconds, and its length.</summary>
        public const float SecondClockAt = 6f;
        public const float EndAt = 15f;
        public const float Duration = 16f;

        public static void Build() {
            GameObject root = Host.Build.UI("Intro");
            PlayableDirector director = Host.Build.Add<PlayableDirector>(root);
            IntroSceneController intro = Host.Build.Add<IntroSceneController>(root);
            director.duration = Duration;
            director.AddSignal(SecondClockAt, intro.OnStartSecondClockSignalReceived);
            director.AddSignal(EndAt, intro.OnIntroSceneEndedSignalReceived);

            Host.Build.Set(intro, "_skipButton", MenuParts.Button("SkipButton", root.transform, intro.Skip));
            TextMeshProUGUI presents = MenuParts.Text("PresentsText", root.transform, "intro/presents");
            presents.gameObject.SetActive(false);
            Host.Build.Set(intro, "_valrotraLabPresentsText", presents);
            Host.Build.Set(intro, "_bottomRightClockNeedleTransform", Host.Build.UI("ClockNeedle", root.transform).transform);
        }
    }
}
