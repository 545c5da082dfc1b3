// Stand-in for Unity's UnityEngine.Object, written for this project from the game's calls.
// A destroyed object compares equal to null; Instantiate clones as Unity's loader does (StandIn.Cloner).
using System;
using StandIn;

namespace UnityEngine {
    public class Object {
        private static int s_nextInstanceId;

        private readonly int _instanceId = ++s_nextInstanceId;
        internal bool _destroyed;
        internal string _name = "";
        internal bool _isPlaceholder;

        public virtual string name {
            get { return _name; }
            set { _name = value ?? ""; }
        }

        public int GetInstanceID() {
            return _instanceId;
        }

        public override string ToString() {
            return name + " (" + GetType().Name + ")";
        }

        public override bool Equals(object other) {
            if (other is Object o) {
                return this == o;
            }
            return other == null && IsNull(this);
        }

        public override int GetHashCode() {
            return _instanceId;
        }

        internal static bool IsNull(Object o) {
            return ReferenceEquals(o, null) || o._destroyed;
        }

        public static bool operator ==(Object a, Object b) {
            bool aNull = IsNull(a);
            bool bNull = IsNull(b);
            if (aNull || bNull) {
                return aNull && bNull;
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) {
            return !(a == b);
        }

        public static implicit operator bool(Object o) {
            return !IsNull(o);
        }

        //## Instantiate

        public static T Instantiate<T>(T original) where T : Object {
            return Cloner.Instantiate(original, null, false, null, null);
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object {
            return Cloner.Instantiate(original, parent, false, null, null);
        }

        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object {
            return Cloner.Instantiate(original, parent, worldPositionStays, null, null);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object {
            return Cloner.Instantiate(original, null, false, position, rotation);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object {
            return Cloner.Instantiate(original, parent, false, position, rotation);
        }

        //## Destroy

        public static void Destroy(Object obj) {
            Destroy(obj, 0f);
        }

        public static void Destroy(Object obj, float t) {
            if (IsNull(obj)) {
                return;
            }
            Engine.QueueDestroy(obj, t);
        }

        public static void DestroyImmediate(Object obj) {
            if (IsNull(obj)) {
                return;
            }
            Engine.DestroyNow(obj);
        }

        public static void DontDestroyOnLoad(Object target) {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null) {
                Engine.MarkDontDestroyOnLoad(go);
            }
        }

        /// <summary>
        /// Only components on GameObjects active in the hierarchy are searched, so a GameObject is
        /// never returned here, though Unity's FindObjectOfType can return one.
        /// </summary>
        public static T FindObjectOfType<T>() where T : Object {
            foreach (Component c in Engine.LiveComponents()) {
                if (c is T t && c.gameObject.activeInHierarchy) {
                    return t;
                }
            }
            return null;
        }
    }

    public class ScriptableObject : Object {
        public static T CreateInstance<T>() where T : ScriptableObject {
            // The new instance is named after its type here, whereas Unity leaves a created
            // ScriptableObject's name empty.
            T so = (T)Activator.CreateInstance(typeof(T), true);
            so.name = typeof(T).Name;
            Serialization.FillDefaults(so, placeholders: false);
            return so;
        }
    }
}
