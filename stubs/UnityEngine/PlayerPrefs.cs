// Stand-in for Unity's engine core: PlayerPrefs, kept as JSON in <Application.persistentDataPath>/PlayerPrefs.json and written on every change.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static Dictionary<string, string[]> values;
        static string file;

        static Dictionary<string, string[]> Values { get { if (values == null) Reload(); return values; } }

        internal static void Reload()
        {
            file = Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
            values = new Dictionary<string, string[]>();
            try
            {
                if (File.Exists(file)) values = JsonSerializer.Deserialize<Dictionary<string, string[]>>(File.ReadAllText(file)) ?? values;
            }
            catch (Exception e) { Debug.LogError("PlayerPrefs: unreadable " + file + ": " + e.Message); }
        }

        static string Get(string key, string type) { return key != null && Values.TryGetValue(key, out var v) && v.Length == 2 && v[0] == type ? v[1] : null; }
        /// <summary>
        /// Every set writes the file at once, whereas Unity keeps changes in memory and writes them
        /// on Save or when the application quits.
        /// </summary>
        static void Set(string key, string type, string value) { Values[key] = new[] { type, value }; Save(); }

        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue) { var s = Get(key, "int"); return s == null ? defaultValue : int.Parse(s, CultureInfo.InvariantCulture); }
        public static float GetFloat(string key) { return GetFloat(key, 0f); }
        public static float GetFloat(string key, float defaultValue) { var s = Get(key, "float"); return s == null ? defaultValue : float.Parse(s, CultureInfo.InvariantCulture); }
        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string defaultValue) { return Get(key, "string") ?? defaultValue; }
        public static void SetInt(string key, int value) { Set(key, "int", value.ToString(CultureInfo.InvariantCulture)); }
        public static void SetFloat(string key, float value) { Set(key, "float", value.ToString("R", CultureInfo.InvariantCulture)); }
        public static void SetString(string key, string value) { Set(key, "string", value ?? ""); }
        public static void DeleteKey(string key) { if (key != null && Values.Remove(key)) Save(); }

        public static void Save()
        {
            var v = Values;
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            string tmp = file + ".tmp";
            File.WriteAllText(tmp, JsonSerializer.Serialize(v));
            File.Move(tmp, file, true);
        }
    }
}
