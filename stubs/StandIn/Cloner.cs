// Part of the stand-in for Unity, written for this project: Object.Instantiate. The whole
// hierarchy is cloned; the clone's serialized fields (all fields on the stand-in's own types) are
// copied, and references that point inside the original hierarchy, lists and arrays included, are
// re-pointed at the clone. Then Awake and OnEnable run, as after a load.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

namespace StandIn {
    /// <summary>A stand-in value that Instantiate copies rather than shares (UnityEvent's listeners).</summary>
    public interface IDeepCopy {
        object DeepCopy();
    }

    internal static class Cloner {
        private const int MaxDepth = 7;

        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays, Vector3? position, Quaternion? rotation) where T : Object {
            if (Object.IsNull(original)) {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            GameObject sourceRoot = original as GameObject ?? (original as Component)?.gameObject;
            if (sourceRoot == null) {
                // Only a GameObject or a component can be cloned here: any other Object, such as a
                // ScriptableObject, throws NotSupportedException, whereas Unity's Instantiate
                // clones those too.
                throw new NotSupportedException("Instantiate of " + original.GetType().Name + " is not supported by the stand-in.");
            }
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            Engine.BeginHold();
            GameObject clone;
            try {
                clone = CloneTree(sourceRoot, map);
                clone.name = sourceRoot.name + "(Clone)";
                foreach (KeyValuePair<Object, Object> pair in new List<KeyValuePair<Object, Object>>(map)) {
                    if (pair.Key is Component source && !(source is Transform)) {
                        CopyFields(source, (Component)pair.Value, map);
                    }
                }
                Transform t = clone.transform;
                Transform s = sourceRoot.transform;
                if (parent != null) {
                    t.SetParent(parent, false);
                }
                if (position.HasValue) {
                    t.position = position.Value;
                    t.rotation = rotation ?? Quaternion.identity;
                } else if (parent == null || worldPositionStays) {
                    t.position = s.position;
                    t.rotation = s.rotation;
                }
                t.localScale = s.localScale;
            } finally {
                Engine.ReleaseHold();
            }
            if (original is GameObject) {
                return (T)(Object)clone;
            }
            return (T)map[original];
        }

        private static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map) {
            GameObject clone = source.transform is RectTransform
                ? new GameObject(source.name, typeof(RectTransform))
                : new GameObject(source.name);
            clone._activeSelf = source._activeSelf;
            clone.layer = source.layer;
            clone.tag = source.tag;
            map[source] = clone;
            map[source.transform] = clone.transform;
            clone.transform.localPosition = source.transform.localPosition;
            clone.transform.localRotation = source.transform.localRotation;
            clone.transform.localScale = source.transform.localScale;
            if (source.transform is RectTransform sourceRect) {
                RectTransform cloneRect = (RectTransform)clone.transform;
                cloneRect.sizeDelta = sourceRect.sizeDelta;
                cloneRect.pivot = sourceRect.pivot;
            }
            foreach (Component c in source._components) {
                if (c is Transform || c._destroyed) {
                    continue;
                }
                Component copy = clone.AddComponent(c.GetType());
                if (c is Behaviour b) {
                    ((Behaviour)copy)._enabled = b._enabled;
                }
                map[c] = copy;
            }
            foreach (Transform child in source.transform._children) {
                GameObject childClone = CloneTree(child.gameObject, map);
                Attach(childClone, clone);
            }
            return clone;
        }

        /// <summary>Makes a root a child without moving it (its local values are already the source's).</summary>
        private static void Attach(GameObject child, GameObject parent) {
            if (child._scene != null) {
                child._scene.Roots.Remove(child);
                child._scene = null;
            }
            child.transform._parent = parent.transform;
            parent.transform._children.Add(child.transform);
        }

        private static void CopyFields(Component source, Component target, Dictionary<Object, Object> map) {
            for (Type t = source.GetType(); t != typeof(Behaviour) && t != typeof(Component) && t != typeof(MonoBehaviour); t = t.BaseType) {
                bool standIn = Serialization.IsStandInType(t);
                IEnumerable<FieldInfo> fields = standIn
                    ? t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                    : Serialization.SerializedFields(t).FindAll(f => f.DeclaringType == t);
                foreach (FieldInfo f in fields) {
                    if (standIn && typeof(Delegate).IsAssignableFrom(f.FieldType)) {
                        continue;
                    }
                    f.SetValue(target, CopyValue(f.GetValue(source), map, standIn, 0));
                }
            }
        }

        private static object CopyValue(object value, Dictionary<Object, Object> map, bool standIn, int depth) {
            if (value == null) {
                return null;
            }
            if (value is Object o) {
                Object mapped;
                if (map.TryGetValue(o, out mapped)) {
                    return mapped;
                }
                if (IsPlaceholder(o)) {
                    return Serialization.Placeholder(o.GetType(), o.name);
                }
                return o;
            }
            Type type = value.GetType();
            if (type.IsValueType || value is string) {
                return value;
            }
            if (value is IDeepCopy deep) {
                return deep.DeepCopy();
            }
            if (depth >= MaxDepth) {
                return value;
            }
            if (value is Array array) {
                Array copy = Array.CreateInstance(type.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++) {
                    copy.SetValue(CopyValue(array.GetValue(i), map, standIn, depth + 1), i);
                }
                return copy;
            }
            if (Serialization.IsList(type)) {
                IList copy = (IList)Activator.CreateInstance(type);
                foreach (object item in (IList)value) {
                    copy.Add(CopyValue(item, map, standIn, depth + 1));
                }
                return copy;
            }
            if (Serialization.IsPlainSerializableClass(type)) {
                object copy = Activator.CreateInstance(type, true);
                bool nestedStandIn = Serialization.IsStandInType(type);
                IEnumerable<FieldInfo> fields = nestedStandIn
                    ? type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                    : Serialization.SerializedFields(type);
                foreach (FieldInfo f in fields) {
                    f.SetValue(copy, CopyValue(f.GetValue(value), map, nestedStandIn, depth + 1));
                }
                return copy;
            }
            return standIn ? value : null;
        }

        private static bool IsPlaceholder(Object o) {
            if (o is Component c) {
                return c._gameObject != null && c._gameObject._isPlaceholder;
            }
            return o._isPlaceholder;
        }
    }
}
