// Stand-in for Unity's UnityEngine.JsonUtility, written for this project from the game's calls: an
// object's public fields to and from a JSON object, handed on to System.Text.Json.
using System.Text.Json;

namespace UnityEngine {
    public static class JsonUtility {
        private static readonly JsonSerializerOptions s_options = new JsonSerializerOptions { IncludeFields = true };

        public static string ToJson(object obj) {
            return obj == null ? "" : JsonSerializer.Serialize(obj, obj.GetType(), s_options);
        }

        public static T FromJson<T>(string json) {
            return string.IsNullOrEmpty(json) ? default(T) : JsonSerializer.Deserialize<T>(json, s_options);
        }
    }
}
