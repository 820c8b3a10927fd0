// Stand-in for Unity's engine API (UnityEngine.PlayerPrefs): values kept in memory and saved as JSON to
// playerprefs.json in Application.persistentDataPath (on Save and on quit).
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace UnityEngine
{
    public class PlayerPrefsException : Exception
    {
        /// <summary>
        /// Nothing in this stub throws this, while Unity raises it when web preferences exceed
        /// their size limit.
        /// </summary>
        public PlayerPrefsException(string error) : base(error) { }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, object> values;

        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "playerprefs.json"); } }

        static Dictionary<string, object> Values
        {
            get
            {
                if (values == null) Load();
                return values;
            }
        }

        static void Load()
        {
            values = new Dictionary<string, object>();
            var path = FilePath;
            if (!File.Exists(path)) return;
            var stored = JsonConvert.DeserializeObject<Dictionary<string, Entry>>(File.ReadAllText(path));
            if (stored == null) return;
            foreach (var kv in stored)
            {
                if (kv.Value.type == "int") values[kv.Key] = Convert.ToInt32(kv.Value.value);
                else if (kv.Value.type == "float") values[kv.Key] = Convert.ToSingle(kv.Value.value);
                else values[kv.Key] = Convert.ToString(kv.Value.value);
            }
        }

        class Entry
        {
            public string type;
            public object value;
        }

        internal static void Reload() { values = null; }
        internal static void ClearMemory() { values = null; }

        public static void SetInt(string key, int value) { Values[key] = value; }
        public static void SetFloat(string key, float value) { Values[key] = value; }
        public static void SetString(string key, string value) { Values[key] = value ?? ""; }

        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue)
        {
            object v;
            return Values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue;
        }

        public static float GetFloat(string key) { return GetFloat(key, 0f); }
        public static float GetFloat(string key, float defaultValue)
        {
            object v;
            return Values.TryGetValue(key, out v) && v is float ? (float)v : defaultValue;
        }

        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string defaultValue)
        {
            object v;
            return Values.TryGetValue(key, out v) && v is string ? (string)v : defaultValue;
        }

        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        public static void DeleteKey(string key) { Values.Remove(key); }

        public static void Save()
        {
            var stored = new Dictionary<string, Entry>();
            foreach (var kv in Values)
                stored[kv.Key] = new Entry { type = kv.Value is int ? "int" : kv.Value is float ? "float" : "string", value = kv.Value };
            File.WriteAllText(FilePath, JsonConvert.SerializeObject(stored, Formatting.Indented));
        }
    }
}
