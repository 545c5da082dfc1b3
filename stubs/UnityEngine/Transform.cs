// Stand-in for Unity's UnityEngine.Transform and RectTransform, written for this project from the
// game's calls: the hierarchy, local and world position, rotation and scale.
using System.Collections;
using System.Collections.Generic;
using StandIn;

namespace UnityEngine {
    public class Transform : Component, IEnumerable {
        internal Transform _parent;
        internal readonly List<Transform> _children = new List<Transform>();

        public Vector3 localPosition { get; set; } = Vector3.zero;
        public Quaternion localRotation { get; set; } = Quaternion.identity;
        public Vector3 localScale { get; set; } = Vector3.one;

        public Transform parent {
            get { return _parent; }
            set { SetParent(value); }
        }

        public Transform root {
            get {
                Transform t = this;
                while (t._parent != null) {
                    t = t._parent;
                }
                return t;
            }
        }

        public int childCount {
            get { return _children.Count; }
        }

        public Transform GetChild(int index) {
            // An index out of range throws the list's ArgumentOutOfRangeException here, where
            // Unity throws a UnityException.
            return _children[index];
        }

        public IEnumerator GetEnumerator() {
            return new List<Transform>(_children).GetEnumerator();
        }

        public void SetAsLastSibling() {
            List<Transform> siblings = Siblings();
            siblings.Remove(this);
            siblings.Add(this);
        }

        private List<Transform> Siblings() {
            if (_parent != null) {
                return _parent._children;
            }
            return _gameObject._scene != null ? _gameObject._scene.RootTransforms() : new List<Transform>();
        }

        //## World space

        public Vector3 position {
            get { return _parent == null ? localPosition : _parent.TransformPoint(localPosition); }
            set { localPosition = _parent == null ? value : _parent.InverseTransformPoint(value); }
        }

        public Quaternion rotation {
            get { return _parent == null ? localRotation : _parent.rotation * localRotation; }
            set { localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value; }
        }

        public Vector3 lossyScale {
            // Scales are multiplied axis by axis with rotations ignored, where Unity's lossy scale
            // can differ under rotated, non-uniformly scaled parents.
            get { return _parent == null ? localScale : Vector3.Scale(_parent.lossyScale, localScale); }
        }

        public Vector3 TransformPoint(Vector3 point) {
            return rotation * Vector3.Scale(lossyScale, point) + position;
        }

        public Vector3 InverseTransformPoint(Vector3 point) {
            Vector3 local = Quaternion.Inverse(rotation) * (point - position);
            Vector3 s = lossyScale;
            return new Vector3(Divide(local.x, s.x), Divide(local.y, s.y), Divide(local.z, s.z));
        }

        private static float Divide(float a, float b) {
            return b == 0f ? 0f : a / b;
        }

        //## Hierarchy

        public void SetParent(Transform newParent) {
            SetParent(newParent, true);
        }

        public void SetParent(Transform newParent, bool worldPositionStays) {
            // Nothing stops a descendant being set as parent here, while Unity refuses it and logs
            // an error.
            if (newParent == _parent) {
                return;
            }
            Vector3 worldPosition = position;
            Quaternion worldRotation = rotation;
            Vector3 worldScale = lossyScale;
            List<GameObject> before = Engine.ActiveSubtree(_gameObject);

            SceneData scene = root._gameObject._scene;
            if (_parent != null) {
                _parent._children.Remove(this);
            } else if (_gameObject._scene != null) {
                _gameObject._scene.Roots.Remove(_gameObject);
                _gameObject._scene = null;
            }
            _parent = newParent;
            if (newParent != null) {
                newParent._children.Add(this);
            } else if (scene != null) {
                _gameObject._scene = scene;
                scene.Roots.Add(_gameObject);
            }

            if (worldPositionStays) {
                position = worldPosition;
                rotation = worldRotation;
                Vector3 parentScale = _parent == null ? Vector3.one : _parent.lossyScale;
                localScale = new Vector3(Divide(worldScale.x, parentScale.x), Divide(worldScale.y, parentScale.y), Divide(worldScale.z, parentScale.z));
            }
            Engine.OnActivationChanged(_gameObject, before);
        }
    }

    public class RectTransform : Transform {
        public enum Axis {
            Horizontal,
            Vertical
        }

        public Vector2 sizeDelta { get; set; } = new Vector2(100f, 100f);
        public Vector2 pivot { get; set; } = new Vector2(0.5f, 0.5f);

        public Rect rect {
            // Anchors are absent, so the size is always sizeDelta, as in Unity only when the
            // anchors meet at one point.
            get { return new Rect(-pivot.x * sizeDelta.x, -pivot.y * sizeDelta.y, sizeDelta.x, sizeDelta.y); }
        }

        public void SetSizeWithCurrentAnchors(Axis axis, float size) {
            sizeDelta = axis == Axis.Horizontal ? new Vector2(size, sizeDelta.y) : new Vector2(sizeDelta.x, size);
        }
    }
}
