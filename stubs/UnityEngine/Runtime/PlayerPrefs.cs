// Stand-in for Unity's PlayerPrefs (UnityEngine), written for this project; not Unity's code.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using UnityEngine.StandIn;

namespace UnityEngine
{
    // In memory; Save writes Engine.PrefsFile (JSON) when it is set, Engine.Reset reads it back.
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> sValues = new Dictionary<string, object>();

        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue) { return sValues.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }
        public static float GetFloat(string key, float defaultValue) { return sValues.TryGetValue(key, out object v) && v is float f ? f : defaultValue; }
        public static string GetString(string key, string defaultValue) { return sValues.TryGetValue(key, out object v) && v is string s ? s : defaultValue; }
        public static void SetInt(string key, int value) { sValues[key] = value; }
        public static void SetFloat(string key, float value) { sValues[key] = value; }
        public static void SetString(string key, string value) { sValues[key] = value; }
        public static void DeleteKey(string key) { sValues.Remove(key); }
        public static void DeleteAll() { sValues.Clear(); }

        class Stored { public Dictionary<string, int> ints { get; set; } = new(); public Dictionary<string, float> floats { get; set; } = new(); public Dictionary<string, string> strings { get; set; } = new(); }

        public static void Save()
        {
            if (Engine.PrefsFile == null) return;
            var s = new Stored();
            foreach (var kv in sValues)
            {
                if (kv.Value is int i) s.ints[kv.Key] = i;
                else if (kv.Value is float f) s.floats[kv.Key] = f;
                else s.strings[kv.Key] = (string)kv.Value;
            }
            string dir = Path.GetDirectoryName(Path.GetFullPath(Engine.PrefsFile));
            Directory.CreateDirectory(dir);
            File.WriteAllText(Engine.PrefsFile, JsonSerializer.Serialize(s, new JsonSerializerOptions { WriteIndented = true }));
        }

        internal static void Reload()
        {
            sValues.Clear();
            if (Engine.PrefsFile == null || !File.Exists(Engine.PrefsFile)) return;
            var s = JsonSerializer.Deserialize<Stored>(File.ReadAllText(Engine.PrefsFile));
            foreach (var kv in s.ints) sValues[kv.Key] = kv.Value;
            foreach (var kv in s.floats) sValues[kv.Key] = kv.Value;
            foreach (var kv in s.strings) sValues[kv.Key] = kv.Value;
        }
    }
}
