// Stand-in for the Unity engine (UnityEngine.PlayerPrefs): int, float and string values kept in
// <Application.persistentDataPath>/PlayerPrefs.json, written on Save and read again when the folder changes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    public class PlayerPrefsException : Exception
    {
        public PlayerPrefsException(string error) : base(error) { }
    }

    public static class PlayerPrefs
    {
        private static Dictionary<string, object> values;
        private static string loadedFrom;

        private static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

        // The file holds {"int": {key: n}, "float": {key: x}, "string": {key: s}}.
        private static Dictionary<string, object> Values
        {
            get
            {
                string path = FilePath;
                // If persistentDataPath changes, values not yet saved are dropped and the file in
                // the new folder is read instead.
                if (values != null && loadedFrom == path) return values;
                values = new Dictionary<string, object>();
                loadedFrom = path;
                if (File.Exists(path))
                {
                    using JsonDocument doc = JsonDocument.Parse(File.ReadAllText(path));
                    foreach (JsonProperty section in doc.RootElement.EnumerateObject())
                        foreach (JsonProperty p in section.Value.EnumerateObject())
                            values[p.Name] = section.Name == "int" ? p.Value.GetInt32()
                                : section.Name == "float" ? p.Value.GetSingle() : (object)p.Value.GetString();
                }
                return values;
            }
        }

        // Stand-in only: EngineHost.Reset calls this; the next access reads the file again.
        internal static void ForgetCache() { values = null; loadedFrom = null; }

        private static T Get<T>(string key, T defaultValue) => Values.TryGetValue(key, out object v) && v is T t ? t : defaultValue;

        public static int GetInt(string key, int defaultValue = 0) => Get(key, defaultValue);
        public static float GetFloat(string key, float defaultValue = 0f) => Get(key, defaultValue);
        public static string GetString(string key, string defaultValue = "") => Get(key, defaultValue);
        public static void SetInt(string key, int value) => Values[key] = value;
        public static void SetFloat(string key, float value) => Values[key] = value;
        public static void SetString(string key, string value) => Values[key] = value;
        public static bool HasKey(string key) => Values.ContainsKey(key);
        public static void DeleteKey(string key) => Values.Remove(key);
        public static void DeleteAll() => Values.Clear();

        /// <summary>
        /// Values reach the file only when Save is called; Unity also saves PlayerPrefs by itself
        /// when the application quits.
        /// </summary>
        public static void Save()
        {
            var file = Values.GroupBy(kv => kv.Value is int ? "int" : kv.Value is float ? "float" : "string")
                .ToDictionary(g => g.Key, g => g.ToDictionary(kv => kv.Key, kv => kv.Value));
            File.WriteAllText(FilePath, JsonSerializer.Serialize(file));
        }
    }
}
