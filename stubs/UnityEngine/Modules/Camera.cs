// Stand-in for Unity's UnityEngine.Camera, written for this project from the game's calls: an
// orthographic camera looking down +z, unrotated, whose view is centred on its position, is
// 2 * orthographicSize world units high and aspect * that wide, and fills the screen.
using StandIn;

namespace UnityEngine {
    public class Camera : Behaviour {
        public float orthographicSize { get; set; } = 5f;
        public RenderTexture targetTexture { get; set; }

        /// <summary>The first active and enabled camera tagged "MainCamera".</summary>
        public static Camera main {
            get {
                foreach (Component c in Engine.LiveComponents()) {
                    Camera camera = c as Camera;
                    if (camera != null && camera.isActiveAndEnabled && camera.tag == "MainCamera") {
                        return camera;
                    }
                }
                return null;
            }
        }

        public int pixelWidth {
            get { return targetTexture != null ? targetTexture.width : Screen.width; }
        }

        public int pixelHeight {
            get { return targetTexture != null ? targetTexture.height : Screen.height; }
        }

        public float aspect {
            get { return pixelHeight == 0 ? 1f : (float)pixelWidth / pixelHeight; }
        }

        // Nothing is drawn.
        public void Render() {
        }

        /// <summary>Screen pixels (origin bottom left) to world; z is the distance in front of the camera.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 position) {
            Vector3 viewport = ScreenToViewportPoint(position);
            Vector3 eye = transform.position;
            float halfHeight = orthographicSize;
            float halfWidth = orthographicSize * aspect;
            return new Vector3(
                eye.x + (viewport.x * 2f - 1f) * halfWidth,
                eye.y + (viewport.y * 2f - 1f) * halfHeight,
                eye.z + position.z);
        }

        /// <summary>World to screen pixels (origin bottom left); z is the distance in front of the camera.</summary>
        public Vector3 WorldToScreenPoint(Vector3 position) {
            Vector3 eye = transform.position;
            float halfHeight = orthographicSize;
            float halfWidth = orthographicSize * aspect;
            float vx = halfWidth == 0f ? 0.5f : ((position.x - eye.x) / halfWidth + 1f) * 0.5f;
            float vy = halfHeight == 0f ? 0.5f : ((position.y - eye.y) / halfHeight + 1f) * 0.5f;
            return new Vector3(vx * pixelWidth, vy * pixelHeight, position.z - eye.z);
        }

        public Vector3 ScreenToViewportPoint(Vector3 position) {
            float w = pixelWidth;
            float h = pixelHeight;
            return new Vector3(w == 0f ? 0f : position.x / w, h == 0f ? 0f : position.y / h, position.z);
        }
    }
}
