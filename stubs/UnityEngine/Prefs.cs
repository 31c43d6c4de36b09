// Stand-in for UnityEngine's PlayerPrefs: ints, floats and strings kept apart, written as JSON to the file
// StandIn.PrefsPath names (env PLAYERPREFS_PATH, else outside the repository) on Save, read back on start.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace UnityEngine
{
    /// <summary>
    /// Keeps ints, floats and strings in separate maps, read lazily from the JSON file at path on
    /// first use and written back only when Save is called; unlike Unity, which also writes
    /// preferences to disk when the application quits, nothing here saves on its own, and a file
    /// that cannot be read or parsed logs a warning and leaves the prefs empty.
    /// </summary>
    public static class PlayerPrefs
    {
        /// <summary>What the file holds: one map per value type.</summary>
        sealed class Store
        {
            public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>();
            public Dictionary<string, float> floats { get; set; } = new Dictionary<string, float>();
            public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
        }

        static readonly JsonSerializerOptions options = new JsonSerializerOptions
        {
            WriteIndented = true,
            NumberHandling = JsonNumberHandling.AllowNamedFloatingPointLiterals
        };

        static Store store;
        internal static string path = DefaultPath();

        static string DefaultPath()
        {
            string env = Environment.GetEnvironmentVariable("PLAYERPREFS_PATH");
            if (!string.IsNullOrEmpty(env)) return env;
            string dir = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.DoNotVerify);
            return Path.Combine(dir, "ragdoll-standin", "playerprefs.json");
        }

        static Store Data { get { if (store == null) Load(); return store; } }

        /// <summary>Reads the file; a missing or unreadable file gives empty prefs.</summary>
        internal static void Load()
        {
            store = new Store();
            try
            {
                if (!File.Exists(path)) return;
                Store read = JsonSerializer.Deserialize<Store>(File.ReadAllText(path), options);
                if (read != null)
                {
                    store.ints = read.ints ?? store.ints;
                    store.floats = read.floats ?? store.floats;
                    store.strings = read.strings ?? store.strings;
                }
            }
            catch (Exception e) when (e is IOException || e is JsonException || e is UnauthorizedAccessException)
            {
                Debug.LogWarning("PlayerPrefs: cannot read " + path + ": " + e.Message);
            }
        }

        public static void Save()
        {
            string dir = Path.GetDirectoryName(Path.GetFullPath(path));
            Directory.CreateDirectory(dir);
            File.WriteAllText(path, JsonSerializer.Serialize(Data, options));
        }

        // A key holds one value type at a time, as in Unity.
        static void Remove(string key)
        {
            Data.ints.Remove(key);
            Data.floats.Remove(key);
            Data.strings.Remove(key);
        }

        public static void SetInt(string key, int value) { Remove(key); Data.ints[key] = value; }
        public static void SetFloat(string key, float value) { Remove(key); Data.floats[key] = value; }
        public static void SetString(string key, string value) { Remove(key); Data.strings[key] = value ?? ""; }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return Data.ints.TryGetValue(key, out int v) ? v : defaultValue;
        }
        public static float GetFloat(string key, float defaultValue = 0f)
        {
            return Data.floats.TryGetValue(key, out float v) ? v : defaultValue;
        }
        public static string GetString(string key, string defaultValue = "")
        {
            return Data.strings.TryGetValue(key, out string v) ? v : defaultValue;
        }

        public static bool HasKey(string key)
        {
            return Data.ints.ContainsKey(key) || Data.floats.ContainsKey(key) || Data.strings.ContainsKey(key);
        }

        public static void DeleteKey(string key) { Remove(key); }
    }
}
