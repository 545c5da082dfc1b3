// Part of the stand-in for Unity, written for this project: what Unity's loader does to a loaded
// object's serialized fields (public or [SerializeField], not static, const, readonly or
// [NonSerialized]). A null string becomes "", a null List or array an empty one, a null
// [Serializable] plain class a new instance, and, on components, a null reference of an engine or
// package type (a type of this stand-in assembly) a blank placeholder: missing art is a blank
// placeholder. References to the game's own classes stay as they were set.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

namespace StandIn {
    /// <summary>
    /// Fills null serialized fields the way the loader does. SerializedFields lists a type's fields
    /// and caches the list, walking base types until it reaches one of this assembly. FillDefaults
    /// swaps each null for an empty string, array or list, a new plain class, or a placeholder.
    /// FillNested recurses into plain classes and list items.
    /// </summary>
    internal static class Serialization {
        /// <summary>
        /// Nested plain classes are filled at most seven levels below the object, while Unity's
        /// serializer goes ten deep.
        /// </summary>
        private const int MaxDepth = 7;
        private static readonly Assembly s_standInAssembly = typeof(Engine).Assembly;
        private static readonly Dictionary<Type, List<FieldInfo>> s_fields = new Dictionary<Type, List<FieldInfo>>();

        public static bool IsStandInType(Type t) {
            return t.Assembly == s_standInAssembly;
        }

        /// <summary>The fields Unity serializes on the game's own types.</summary>
        public static List<FieldInfo> SerializedFields(Type type) {
            List<FieldInfo> fields;
            if (s_fields.TryGetValue(type, out fields)) {
                return fields;
            }
            fields = new List<FieldInfo>();
            for (Type t = type; t != null && t != typeof(object) && !IsStandInType(t); t = t.BaseType) {
                foreach (FieldInfo f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)) {
                    if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false)) {
                        continue;
                    }
                    if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), false)) {
                        continue;
                    }
                    if (IsSerializableType(f.FieldType)) {
                        fields.Add(f);
                    }
                }
            }
            s_fields[type] = fields;
            return fields;
        }

        private static bool IsSerializableType(Type t) {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) {
                return true;
            }
            if (t.IsArray) {
                return t.GetArrayRank() == 1 && IsSerializableType(t.GetElementType());
            }
            if (IsList(t)) {
                return IsSerializableType(t.GetGenericArguments()[0]);
            }
            if (typeof(Delegate).IsAssignableFrom(t) || t.IsInterface || t.IsAbstract) {
                return false;
            }
            // Any struct counts here, while Unity needs [Serializable] on a custom struct; since a
            // struct is never null, this only adds the field to the list.
            return t.IsValueType || t.IsDefined(typeof(SerializableAttribute), false);
        }

        public static bool IsList(Type t) {
            return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);
        }

        public static bool IsPlainSerializableClass(Type t) {
            return t.IsClass && !t.IsAbstract && t != typeof(string) && !t.IsArray && !IsList(t)
                && !typeof(Object).IsAssignableFrom(t) && !typeof(Delegate).IsAssignableFrom(t)
                && t.IsDefined(typeof(SerializableAttribute), false);
        }

        public static void FillDefaults(object target, bool placeholders) {
            FillDefaults(target, placeholders, 0);
        }

        private static void FillDefaults(object target, bool placeholders, int depth) {
            foreach (FieldInfo f in SerializedFields(target.GetType())) {
                object value = f.GetValue(target);
                Type t = f.FieldType;
                if (value == null) {
                    value = DefaultFor(t, f.Name, placeholders, depth);
                    if (value != null) {
                        f.SetValue(target, value);
                    }
                }
                FillNested(value, placeholders, depth);
            }
        }

        private static void FillNested(object value, bool placeholders, int depth) {
            if (value == null || depth >= MaxDepth) {
                return;
            }
            if (IsPlainSerializableClass(value.GetType())) {
                FillDefaults(value, placeholders, depth + 1);
            } else if (value is IList list && !(value is string)) {
                foreach (object item in list) {
                    if (item != null && IsPlainSerializableClass(item.GetType())) {
                        FillDefaults(item, placeholders, depth + 1);
                    }
                }
            }
        }

        private static object DefaultFor(Type t, string fieldName, bool placeholders, int depth) {
            if (t == typeof(string)) {
                return "";
            }
            if (t.IsArray) {
                return Array.CreateInstance(t.GetElementType(), 0);
            }
            if (IsList(t)) {
                return Activator.CreateInstance(t);
            }
            if (typeof(Object).IsAssignableFrom(t)) {
                // Unity leaves an unset reference null. Here, when placeholders is set, an engine
                // or package type instead gets a blank object named after the field, and a
                // reference to the game's own type stays null.
                return placeholders && IsStandInType(t) ? Placeholder(t, fieldName) : null;
            }
            if (depth < MaxDepth && IsPlainSerializableClass(t) && t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null) {
                return Activator.CreateInstance(t, true);
            }
            return null;
        }

        /// <summary>A blank object of an engine or package type, outside every scene.</summary>
        public static Object Placeholder(Type t, string name) {
            if (t.IsAbstract) {
                return null;
            }
            if (t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t)) {
                Engine.s_creatingPlaceholder = true;
                GameObject go;
                try {
                    go = t == typeof(RectTransform) ? new GameObject(name, typeof(RectTransform)) : new GameObject(name);
                } finally {
                    Engine.s_creatingPlaceholder = false;
                }
                if (t == typeof(GameObject)) {
                    return go;
                }
                if (typeof(Transform).IsAssignableFrom(t)) {
                    return go.transform;
                }
                return go.AddComponent(t);
            }
            Object asset = (Object)Activator.CreateInstance(t, true);
            asset.name = name;
            asset._isPlaceholder = true;
            return asset;
        }
    }
}
