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
        }
    }
}
