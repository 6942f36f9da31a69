// Stand-in for UnityEngine.PlayerPrefs: key/value settings kept in a file under the folder
// Application uses (PlayerPrefs.txt, one "type<TAB>key<TAB>value" line per key).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static Dictionary<string, object> _values;
        static string _loadedFrom;

        static string FilePath { get { return Path.Combine(Application.DataRoot, "PlayerPrefs.txt"); } }

        static Dictionary<string, object> Values
        {
            get
            {
                // Cached per file path, so when Application.DataRoot changes the values are reread
                // from the new folder's file and unsaved ones are lost.
                if (_values != null && _loadedFrom == FilePath) return _values;
                _loadedFrom = FilePath;
                _values = new Dictionary<string, object>();
                if (!File.Exists(FilePath)) return _values;
                foreach (string line in File.ReadAllLines(FilePath))
                {
                    string[] parts = line.Split('\t');
                    if (parts.Length != 3) continue;
                    string value = Uri.UnescapeDataString(parts[2]);
                    if (parts[0] == "i") _values[parts[1]] = int.Parse(value, CultureInfo.InvariantCulture);
                    else if (parts[0] == "f") _values[parts[1]] = float.Parse(value, CultureInfo.InvariantCulture);
                    else _values[parts[1]] = value;
                }
                return _values;
            }
        }

        public static bool HasKey(string key) { return Values.ContainsKey(key); }

        public static void DeleteKey(string key) { Values.Remove(key); }

        public static void DeleteAll() { Values.Clear(); }

        public static int GetInt(string key) { return GetInt(key, 0); }

        public static int GetInt(string key, int defaultValue) { return Values.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }

        public static float GetFloat(string key, float defaultValue) { return Values.TryGetValue(key, out object v) && v is float f ? f : defaultValue; }

        public static string GetString(string key) { return GetString(key, ""); }

        public static string GetString(string key, string defaultValue) { return Values.TryGetValue(key, out object v) && v is string s ? s : defaultValue; }

        public static void SetInt(string key, int value) { Values[key] = value; }

        public static void SetFloat(string key, float value) { Values[key] = value; }

        public static void SetString(string key, string value) { Values[key] = value; }

        /// <summary>
        /// Only this writes the file: values set or deleted since the last call exist only in
        /// memory.
        /// </summary>
        public static void Save()
        {
            var lines = new List<string>();
            foreach (var pair in Values)
            {
                string type = pair.Value is int ? "i" : pair.Value is float ? "f" : "s";
                string value = Convert.ToString(pair.Value, CultureInfo.InvariantCulture);
                lines.Add(type + "\t" + pair.Key + "\t" + Uri.EscapeDataString(value ?? ""));
            }
            Directory.CreateDirectory(Application.DataRoot);
            File.WriteAllLines(FilePath, lines);
        }
    }
}
