// Stand-in for Unity (not the engine): UnityEngine.PlayerPrefs - a dictionary kept in memory and written by Save to PlayerPrefs.json under Application.persistentDataPath.
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        private static Dictionary<string, object> s_values;

        private static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

        private static Dictionary<string, object> Values
        {
            get
            {
                if (s_values != null) return s_values;
                s_values = new Dictionary<string, object>();
                if (File.Exists(FilePath))
                {
                    foreach (JProperty p in JObject.Parse(File.ReadAllText(FilePath)).Properties())
                    {
                        // Integers come back as int and any other value as a string; Unity's
                        // PlayerPrefs also stores floats through GetFloat and SetFloat, which this
                        // stub lacks.
                        s_values[p.Name] = p.Value.Type == JTokenType.Integer ? (object)(int)p.Value : (string)p.Value;
                    }
                }
                return s_values;
            }
        }

        public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;

        public static void SetInt(string key, int value) => Values[key] = value;

        public static string GetString(string key, string defaultValue = "") => Values.TryGetValue(key, out object v) && v is string s ? s : defaultValue;

        public static void SetString(string key, string value) => Values[key] = value ?? "";

        public static bool HasKey(string key) => Values.ContainsKey(key);

        public static void DeleteKey(string key) => Values.Remove(key);

        public static void Save()
        {
            var json = new JObject();
            foreach (KeyValuePair<string, object> pair in Values) json[pair.Key] = JToken.FromObject(pair.Value);
            File.WriteAllText(FilePath, json.ToString());
        }

        // Forgets the values in memory; the saved file is read again on the next access.
        internal static void Reset() => s_values = null;
    }
}
