// Stand-in for Unity's UnityEngine.ParticleSystem and its modules, written for this project from the
// game's calls. No particles are simulated: a module is a view on its system, so a value set through
// a module copy (`var main = ps.main; main.startSpeed = ...`) is stored on the system and read back.
namespace UnityEngine {
    /// <summary>
    /// Keeps all particle settings in private fields of the system, starting at duration 5, start
    /// speed 5, white start colour, emission on at rate 10 and noise strength 1. The main, emission
    /// and noise getters build a new struct on each read that holds only the system reference. Play
    /// and Stop only flip the flag that isPlaying reports.
    /// </summary>
    public class ParticleSystem : Component {
        private bool _isPlaying;
        private float _duration = 5f;
        private MinMaxGradient _startColor = Color.white;
        private MinMaxCurve _startSpeed = new MinMaxCurve(5f);
        private bool _emissionEnabled = true;
        private MinMaxCurve _rateOverTime = new MinMaxCurve(10f);
        private MinMaxCurve _noiseStrength = new MinMaxCurve(1f);

        public bool isPlaying {
            get { return _isPlaying; }
        }

        public MainModule main {
            get { return new MainModule(this); }
        }

        public EmissionModule emission {
            get { return new EmissionModule(this); }
        }

        public NoiseModule noise {
            get { return new NoiseModule(this); }
        }

        public void Play() {
            _isPlaying = true;
        }

        public void Stop() {
            _isPlaying = false;
        }

        public struct MainModule {
            private readonly ParticleSystem _system;

            internal MainModule(ParticleSystem system) {
                _system = system;
            }

            public float duration {
                get { return _system._duration; }
                set { _system._duration = value; }
            }

            public MinMaxGradient startColor {
                get { return _system._startColor; }
                set { _system._startColor = value; }
            }

            public MinMaxCurve startSpeed {
                get { return _system._startSpeed; }
                set { _system._startSpeed = value; }
            }
        }

        public struct EmissionModule {
            private readonly ParticleSystem _system;

            internal EmissionModule(ParticleSystem system) {
                _system = system;
            }

            public bool enabled {
                get { return _system._emissionEnabled; }
                set { _system._emissionEnabled = value; }
            }

            public MinMaxCurve rateOverTime {
                get { return _system._rateOverTime; }
                set { _system._rateOverTime = value; }
            }
        }

        public struct NoiseModule {
            private readonly ParticleSystem _system;

            internal NoiseModule(ParticleSystem system) {
                _system = system;
            }

            public MinMaxCurve strength {
                get { return _system._noiseStrength; }
                set { _system._noiseStrength = value; }
            }
        }

        /// <summary>A constant curve: one value.</summary>
        public struct MinMaxCurve {
            public MinMaxCurve(float constant) {
                constantMax = constant;
            }

            public float constantMax { get; set; }
        }

        /// <summary>A constant gradient: one colour.</summary>
        public struct MinMaxGradient {
            public MinMaxGradient(Color color) {
                this.color = color;
            }

            public Color color { get; set; }

            public static implicit operator MinMaxGradient(Color color) {
                return new MinMaxGradient(color);
            }
        }
    }
}
