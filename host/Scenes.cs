// The registry of scene builders: scene files are not written, each scene is built in code with
// the objects, components and references the game's scripts expect of it.
using StandIn;

namespace Host {
    public static class Scenes {
        /// <summary>The first scene (its name is not in the game's code).</summary>
        public const string Loading = "LoadingScreen";

        public static void RegisterAll() {
            Engine.RegisterScene(Loading, LoadingScene.Build);
            Engine.RegisterScene("GlobalScene", GlobalScene.Build);
            // Every map scene the code and the data name: one layout serves them all.
            foreach (string map in new[] { "MAP_TUTO", "MAP_A", "MAP_C", "MAP_MOTM" }) {
                Engine.RegisterScene(map, () => MapScene.Build(map));
            }
            Engine.RegisterScene("Intro", IntroScene.Build);
            Engine.RegisterScene("LanguageSelectionScene", LanguageSelectionScene.Build);
            Engine.RegisterScene("Credits", CreditsScene.Build);
            Engine.RegisterScene("MenuScene", MenuScene.Build);
            Engine.RegisterScene("MapEntryScene", MapEntryScene.Build);
        }
    }
}
