// Stand-in for Unity's rendering types (UnityEngine.Renderer, SpriteRenderer, MeshRenderer, Material,
// MaterialPropertyBlock, Shader, Sprite, Texture, Texture2D, RenderTexture, Mesh, MeshFilter),
// written for this project from the game's calls. Nothing is drawn: colours, sprites, sorting and
// shader properties are stored and read back.
using System;
using System.Collections.Generic;

namespace UnityEngine {
    public class Renderer : Component {
        private Material _material;
        // The renderer whose own copy _material is (by instance id, so that a clone makes its own).
        private int _materialOwnerId;
        // The renderer's property block. Never changed in place, only replaced, so clones may share it.
        private Dictionary<string, object> _block = new Dictionary<string, object>();

        public bool enabled { get; set; } = true;
        public int sortingOrder { get; set; }
        public string sortingLayerName { get; set; } = "Default";

        /// <summary>The renderer's own material: the first read makes it a copy of the shared one, as Unity does.</summary>
        public Material material {
            get {
                if (_materialOwnerId != GetInstanceID() || Object.IsNull(_material)) {
                    _material = Object.IsNull(_material) ? new Material() : new Material(_material);
                    _materialOwnerId = GetInstanceID();
                }
                return _material;
            }
            set {
                _material = value;
                _materialOwnerId = GetInstanceID();
            }
        }

        /// <summary>Fills <paramref name="properties"/> with the renderer's block, replacing what it held.</summary>
        public void GetPropertyBlock(MaterialPropertyBlock properties) {
            properties._values = new Dictionary<string, object>(_block);
        }

        public void SetPropertyBlock(MaterialPropertyBlock properties) {
            _block = properties == null ? new Dictionary<string, object>() : new Dictionary<string, object>(properties._values);
        }
    }

    public class SpriteRenderer : Renderer {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
    }

    public class MeshRenderer : Renderer {
    }

    public class Material : Object {
        private readonly Dictionary<string, Color> _colors = new Dictionary<string, Color>();
        private readonly Dictionary<string, float> _floats = new Dictionary<string, float>();

        internal Material() {
        }

        public Material(Material source) {
            if (!Object.IsNull(source)) {
                name = source.name;
                CopyPropertiesFromMaterial(source);
            }
        }

        public void CopyPropertiesFromMaterial(Material mat) {
            foreach (KeyValuePair<string, Color> pair in mat._colors) {
                _colors[pair.Key] = pair.Value;
            }
            foreach (KeyValuePair<string, float> pair in mat._floats) {
                _floats[pair.Key] = pair.Value;
            }
        }

        /// <summary>A colour never set reads as (0, 0, 0, 0).</summary>
        public Color GetColor(string name) {
            Color value;
            return _colors.TryGetValue(name, out value) ? value : default(Color);
        }

        public void SetColor(string name, Color value) {
            _colors[name] = value;
        }

        public float GetFloat(string name) {
            float value;
            return _floats.TryGetValue(name, out value) ? value : 0f;
        }

        public void SetFloat(string name, float value) {
            _floats[name] = value;
        }
    }

    public class MaterialPropertyBlock {
        internal Dictionary<string, object> _values = new Dictionary<string, object>();

        public void SetColor(string name, Color value) {
            _values[name] = value;
        }

        public void SetFloat(string name, float value) {
            _values[name] = value;
        }

        public void SetInt(string name, int value) {
            _values[name] = value;
        }
    }

    public class Shader : Object {
        // Global shader textures only feed drawing: nothing to keep.
        public static void SetGlobalTexture(string name, Texture value) {
        }
    }

    public class Sprite : Object {
        private Texture2D _texture;

        public Texture2D texture {
            get {
                if (_texture == null) {
                    _texture = new Texture2D(1, 1);
                    _texture.name = name;
                }
                return _texture;
            }
        }
    }

    public class Texture : Object {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    public enum TextureFormat {
        RGB24 = 3
    }

    public class Texture2D : Texture {
        // Allocated on the first pixel write, so that screen-sized grabs cost nothing.
        private Color[] _pixels;

        internal Texture2D() {
        }

        public Texture2D(int width, int height) {
            this.width = width;
            this.height = height;
        }

        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain) : this(width, height) {
        }

        public Color GetPixel(int x, int y) {
            if (_pixels == null || width == 0 || height == 0) {
                return default(Color);
            }
            return _pixels[Index(x, y)];
        }

        public void SetPixel(int x, int y, Color color) {
            if (width == 0 || height == 0) {
                return;
            }
            if (_pixels == null) {
                _pixels = new Color[width * height];
            }
            _pixels[Index(x, y)] = color;
        }

        // Out-of-range coordinates are clamped, as with a texture in clamp mode.
        private int Index(int x, int y) {
            x = Math.Clamp(x, 0, width - 1);
            y = Math.Clamp(y, 0, height - 1);
            return y * width + x;
        }

        public void Apply() {
        }

        // There is no picture to read back: the texture keeps its pixels.
        public void ReadPixels(Rect source, int destX, int destY) {
        }
    }

    public class RenderTexture : Texture {
        static RenderTexture() {
            StandIn.Engine.Resetting += () => active = null;
        }

        public static RenderTexture active { get; set; }

        internal RenderTexture() {
        }

        public RenderTexture(int width, int height, int depth) {
            this.width = width;
            this.height = height;
        }
    }

    public class Mesh : Object {
        public Vector3[] vertices { get; set; } = new Vector3[0];
        public Color[] colors { get; set; } = new Color[0];
    }

    public class MeshFilter : Component {
        private Mesh _mesh;

        public Mesh mesh {
            get {
                if (Object.IsNull(_mesh)) {
                    _mesh = new Mesh();
                }
                return _mesh;
            }
            set { _mesh = value; }
        }
    }
}
