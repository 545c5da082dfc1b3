// Stand-in for Rewired's ReInput (Rewired), written for this project from the game's calls: the
// one player of the game, whose map state is dropped when the engine resets.
using StandIn;

namespace Rewired {
    public static class ReInput {
        private static readonly PlayerHelper s_players = new PlayerHelper();

        static ReInput() {
            Engine.Resetting += () => s_players._player.controllers.maps.Clear();
        }

        public static PlayerHelper players {
            get { return s_players; }
        }

        public sealed class PlayerHelper {
            internal readonly Player _player = new Player();

            internal PlayerHelper() {
            }

            /// <summary>The game's one player has id 0; there is no other.</summary>
            public Player GetPlayer(int playerId) {
                return playerId == 0 ? _player : null;
            }
        }
    }
}
