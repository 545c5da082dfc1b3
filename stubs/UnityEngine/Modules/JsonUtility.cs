// Stand-in for Unity's UnityEngine.JsonUtility, written for this project from the game's calls: an
// object's serialized fields (public or [SerializeField], not static, readonly or [NonSerialized])
// to and from a JSON object. Fields hold numbers, bools, strings, enums (as numbers), arrays and
// Lists, and nested structs or [Serializable] classes; a UnityEngine.Object reference is written as
// {"instanceID": n} and read back as null.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace UnityEngine {
    public static class JsonUtility {
        private const int MaxDepth = 10;

        public static string ToJson(object obj) {
            if (obj == null) {
                return "";
            }
            return WriteObject(obj, 0).ToJsonString();
        }

        public static T FromJson<T>(string json) {
            if (string.IsNullOrEmpty(json)) {
                return default(T);
            }
            JsonObject node = JsonNode.Parse(json) as JsonObject;
            if (node == null) {
                throw new ArgumentException("JSON must represent an object type.");
            }
            return (T)ReadObject(typeof(T), node, 0);
        }

        private static List<FieldInfo> Fields(Type type) {
            List<FieldInfo> fields = new List<FieldInfo>();
            List<Type> chain = new List<Type>();
            for (Type t = type; t != null && t != typeof(object) && t != typeof(ValueType); t = t.BaseType) {
                chain.Insert(0, t);
            }
            foreach (Type t in chain) {
                foreach (FieldInfo f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)) {
                    if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false)) {
                        continue;
                    }
                    if (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) {
                        fields.Add(f);
                    }
                }
            }
            return fields;
        }

        private static bool IsNested(Type t) {
            return (t.IsValueType && !t.IsPrimitive && !t.IsEnum) || (t.IsClass && t.IsDefined(typeof(SerializableAttribute), false));
        }

        private static bool IsList(Type t) {
            return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);
        }

        //## Write

        private static JsonObject WriteObject(object obj, int depth) {
            JsonObject node = new JsonObject();
            foreach (FieldInfo f in Fields(obj.GetType())) {
                JsonNode value;
                if (TryWrite(f.GetValue(obj), f.FieldType, depth, out value)) {
                    node[f.Name] = value;
                }
            }
            return node;
        }

        private static bool TryWrite(object value, Type type, int depth, out JsonNode node) {
            node = null;
            if (type == typeof(string)) {
                node = JsonValue.Create((string)value ?? "");
            } else if (type == typeof(bool)) {
                node = JsonValue.Create((bool)value);
            } else if (type.IsEnum) {
                node = JsonValue.Create(Convert.ToInt64(value, CultureInfo.InvariantCulture));
            } else if (type == typeof(float)) {
                node = JsonValue.Create((float)value);
            } else if (type == typeof(double)) {
                node = JsonValue.Create((double)value);
            } else if (type.IsPrimitive) {
                node = JsonValue.Create(Convert.ToDecimal(value, CultureInfo.InvariantCulture));
            } else if (typeof(Object).IsAssignableFrom(type)) {
                JsonObject reference = new JsonObject();
                reference["instanceID"] = Object.IsNull((Object)value) ? 0 : ((Object)value).GetInstanceID();
                node = reference;
            } else if (type.IsArray || IsList(type)) {
                Type element = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
                JsonArray array = new JsonArray();
                if (value != null && depth < MaxDepth) {
                    foreach (object item in (IList)value) {
                        JsonNode itemNode;
                        if (TryWrite(item, element, depth + 1, out itemNode)) {
                            array.Add(itemNode);
                        }
                    }
                }
                node = array;
            } else if (IsNested(type) && depth < MaxDepth) {
                object nested = value ?? Activator.CreateInstance(type, true);
                node = WriteObject(nested, depth + 1);
            } else {
                // Dictionaries, delegates, interfaces...: not serialized, as in Unity.
                return false;
            }
            return true;
        }

        //## Read

        private static object ReadObject(Type type, JsonObject node, int depth) {
            object obj = Activator.CreateInstance(type, true);
            foreach (FieldInfo f in Fields(type)) {
                JsonNode value;
                if (node.TryGetPropertyValue(f.Name, out value) && value != null) {
                    object read;
                    if (TryRead(value, f.FieldType, depth, out read)) {
                        f.SetValue(obj, read);
                    }
                }
            }
            return obj;
        }

        private static bool TryRead(JsonNode node, Type type, int depth, out object result) {
            result = null;
            try {
                if (type == typeof(string)) {
                    result = node.GetValue<string>();
                } else if (type.IsEnum) {
                    result = Enum.ToObject(type, node.GetValue<long>());
                } else if (type.IsPrimitive) {
                    result = node.Deserialize(type);
                } else if (typeof(Object).IsAssignableFrom(type)) {
                    result = null;
                } else if ((type.IsArray || IsList(type)) && node is JsonArray array) {
                    Type element = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
                    IList list = type.IsArray ? Array.CreateInstance(element, array.Count) : (IList)Activator.CreateInstance(type);
                    for (int i = 0; i < array.Count; i++) {
                        object item = null;
                        if (array[i] != null) {
                            TryRead(array[i], element, depth + 1, out item);
                        }
                        if (item == null && element.IsValueType) {
                            item = Activator.CreateInstance(element);
                        }
                        if (type.IsArray) {
                            list[i] = item;
                        } else {
                            list.Add(item);
                        }
                    }
                    result = list;
                } else if (IsNested(type) && node is JsonObject obj && depth < MaxDepth) {
                    result = ReadObject(type, obj, depth + 1);
                } else {
                    return false;
                }
            } catch (Exception e) when (e is FormatException || e is InvalidOperationException || e is JsonException) {
                throw new ArgumentException("JSON parse error: " + e.Message, e);
            }
            return true;
        }
    }
}
