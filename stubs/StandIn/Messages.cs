// Part of the stand-in for Unity, written for this project: finds and sends the script messages
// (Awake, Start, Update, ...) by name, as Unity does, whatever their access level.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace StandIn {
    /// <summary>
    /// Finds each message once per type as a parameterless method at any access level, searching
    /// from the type up to Behaviour, then caches it and logs any exception the call throws; a
    /// Start returning an IEnumerator runs as a coroutine.
    /// </summary>
    internal static class Messages {
        public const int Awake = 0;
        public const int OnEnable = 1;
        public const int Start = 2;
        public const int Update = 3;
        public const int FixedUpdate = 4;
        public const int LateUpdate = 5;
        public const int OnDisable = 6;
        public const int OnDestroy = 7;
        public const int OnApplicationQuit = 8;

        private static readonly string[] s_names = {
            "Awake", "OnEnable", "Start", "Update", "FixedUpdate", "LateUpdate", "OnDisable", "OnDestroy", "OnApplicationQuit"
        };
        private static readonly Dictionary<Type, MethodInfo[]> s_cache = new Dictionary<Type, MethodInfo[]>();

        private static MethodInfo[] MethodsOf(Type type) {
            MethodInfo[] methods;
            if (s_cache.TryGetValue(type, out methods)) {
                return methods;
            }
            methods = new MethodInfo[s_names.Length];
            for (int i = 0; i < s_names.Length; i++) {
                for (Type t = type; t != null && t != typeof(Behaviour); t = t.BaseType) {
                    MethodInfo m = t.GetMethod(s_names[i], BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
                    if (m != null) {
                        methods[i] = m;
                        break;
                    }
                }
            }
            s_cache[type] = methods;
            return methods;
        }

        public static object Send(Behaviour target, int message) {
            MethodInfo m = MethodsOf(target.GetType())[message];
            if (m == null) {
                return null;
            }
            try {
                return m.Invoke(target, null);
            } catch (TargetInvocationException e) {
                Debug.LogException(e.InnerException ?? e, target);
                return null;
            }
        }

        public static void SendStart(Behaviour target) {
            IEnumerator routine = Send(target, Start) as IEnumerator;
            if (routine != null && target is MonoBehaviour mb) {
                mb.StartCoroutine(routine);
            }
        }
    }
}
