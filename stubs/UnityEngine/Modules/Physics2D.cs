// Stand-in for Unity's 2D picking (UnityEngine.Physics2D.Raycast, RaycastHit2D, Collider2D,
// BoxCollider2D, CircleCollider2D, LayerMask), written for this project from the game's calls.
// There is no physics: the game only casts zero-length rays to find the collider under a tap.
using System;
using System.Collections.Generic;
using StandIn;

namespace UnityEngine {
    public struct LayerMask {
        // The one table of layers: Unity's built-in ones and every layer name the game uses.
        private static readonly Dictionary<string, int> s_layers = new Dictionary<string, int> {
            { "Default", 0 },
            { "TransparentFX", 1 },
            { "Ignore Raycast", 2 },
            { "Water", 4 },
            { "UI", 5 },
            { "InGameUI", 8 },
            { "MapSpecials", 9 },
            { "MapAnimated_Default", 10 },
            { "MapAnimated_Halloween", 11 }
        };

        /// <summary>The layer's index, or -1 for an unknown name.</summary>
        public static int NameToLayer(string layerName) {
            int layer;
            return layerName != null && s_layers.TryGetValue(layerName, out layer) ? layer : -1;
        }

        /// <summary>The bit mask of the named layers; unknown names add nothing.</summary>
        public static int GetMask(params string[] layerNames) {
            int mask = 0;
            foreach (string layerName in layerNames) {
                int layer = NameToLayer(layerName);
                if (layer >= 0) {
                    mask |= 1 << layer;
                }
            }
            return mask;
        }
    }

    public struct RaycastHit2D {
        private readonly Collider2D _collider;

        internal RaycastHit2D(Collider2D collider) {
            _collider = collider;
        }

        public Collider2D collider {
            get { return _collider; }
        }

        public static implicit operator bool(RaycastHit2D hit) {
            return hit._collider != null;
        }
    }

    public class Physics2D {
        /// <summary>
        /// The collider at <paramref name="origin"/>: an active, enabled collider on a layer in the mask
        /// whose shape contains the point. The ray is not swept (the game casts with distance 0).
        /// When several contain the point, the one with the smallest area wins: the most specific
        /// target (a button over a shop, a shop over the map) is the one the player means.
        /// </summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask) {
            Collider2D best = null;
            float bestArea = float.PositiveInfinity;
            foreach (Component c in Engine.LiveComponents()) {
                Collider2D collider = c as Collider2D;
                if (collider == null || !collider.isActiveAndEnabled) {
                    continue;
                }
                int layer = collider.gameObject.layer;
                if (layer < 0 || layer > 31 || (layerMask & (1 << layer)) == 0) {
                    continue;
                }
                if (!collider.ContainsWorldPoint(origin)) {
                    continue;
                }
                float area = collider.WorldArea();
                if (area < bestArea) {
                    best = collider;
                    bestArea = area;
                }
            }
            return new RaycastHit2D(best);
        }
    }

    /// <summary>A 2D collider: a shape in the object's plane, placed by its transform's position and scale (rotation ignored).</summary>
    public class Collider2D : Behaviour {
        public Vector2 offset { get; set; } = Vector2.zero;

        internal Vector2 WorldCenter() {
            Vector3 position = transform.position;
            Vector3 scale = transform.lossyScale;
            return new Vector2(position.x + offset.x * scale.x, position.y + offset.y * scale.y);
        }

        internal virtual bool ContainsWorldPoint(Vector2 point) {
            return false;
        }

        internal virtual float WorldArea() {
            return float.PositiveInfinity;
        }
    }

    public class BoxCollider2D : Collider2D {
        public Vector2 size { get; set; } = new Vector2(1f, 1f);

        private Vector2 WorldSize() {
            Vector3 scale = transform.lossyScale;
            return new Vector2(Math.Abs(size.x * scale.x), Math.Abs(size.y * scale.y));
        }

        internal override bool ContainsWorldPoint(Vector2 point) {
            Vector2 center = WorldCenter();
            Vector2 half = WorldSize() * 0.5f;
            return Math.Abs(point.x - center.x) <= half.x && Math.Abs(point.y - center.y) <= half.y;
        }

        internal override float WorldArea() {
            Vector2 s = WorldSize();
            return s.x * s.y;
        }
    }

    public class CircleCollider2D : Collider2D {
        public float radius { get; set; } = 0.5f;

        // Unity scales a circle by the larger of its x and y scales.
        private float WorldRadius() {
            Vector3 scale = transform.lossyScale;
            return Math.Abs(radius) * Math.Max(Math.Abs(scale.x), Math.Abs(scale.y));
        }

        internal override bool ContainsWorldPoint(Vector2 point) {
            float r = WorldRadius();
            return (point - WorldCenter()).sqrMagnitude <= r * r;
        }

        internal override float WorldArea() {
            float r = WorldRadius();
            return (float)Math.PI * r * r;
        }
    }
}
