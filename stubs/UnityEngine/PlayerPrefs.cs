// Stand-in for Unity's UnityEngine.PlayerPrefs: strings kept in a JSON file under Engine.DataPath (the engine is not rebuilt).
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        private const string FileName = "PlayerPrefs.json";

        private static Dictionary<string, string> _values;

        private static Dictionary<string, string> Values
        {
            get
            {
                if (_values == null)
                {
                    string path = Path.Combine(Engine.DataPath, FileName);
                    _values = File.Exists(path)
                        ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(path))
                        : new Dictionary<string, string>();
                }
                return _values;
            }
        }

        public static bool HasKey(string key)
        {
            return Values.ContainsKey(key);
        }

        public static string GetString(string key)
        {
            return GetString(key, "");
        }

        public static string GetString(string key, string defaultValue)
        {
            string value;
            return Values.TryGetValue(key, out value) ? value : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            // Values stay in memory until Save writes the whole dictionary to the JSON file; Unity
            // also writes preferences to disk on its own when the application quits, but this stub
            // never does.
            Values[key] = value;
        }

        public static void Save()
        {
            Directory.CreateDirectory(Engine.DataPath);
            File.WriteAllText(Path.Combine(Engine.DataPath, FileName), JsonSerializer.Serialize(Values));
        }

        /// <summary>Forgets the values in memory; the next use reads the file again.</summary>
        internal static void Reload()
        {
            _values = null;
        }
    }
}
