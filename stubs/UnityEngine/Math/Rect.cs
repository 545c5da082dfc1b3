// Stand-in for Unity's UnityEngine.Rect, written for this project from the game's calls.
namespace UnityEngine {
    public struct Rect {
        private float _x;
        private float _y;
        private float _width;
        private float _height;

        public Rect(float x, float y, float width, float height) {
            _x = x;
            _y = y;
            _width = width;
            _height = height;
        }

        // Left edge.
        public float x {
            get { return _x; }
        }

        // Right edge: x + width.
        public float xMax {
            get { return _x + _width; }
        }

        public Vector2 size {
            get { return new Vector2(_width, _height); }
        }

        public Vector2 center {
            get { return new Vector2(_x + _width / 2f, _y + _height / 2f); }
        }
    }
}
