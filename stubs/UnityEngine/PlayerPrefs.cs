// Stand-in for the Unity engine, not Unity itself: PlayerPrefs kept in a text file, the one that the
// PLAYERPREFS_FILE environment variable names, else playerprefs.txt in the working folder.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static Dictionary<string, object> values;

        static string FilePath => Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") ?? "playerprefs.txt";

        /// <summary>Read from the file on first use; each line is type, key and value, tab separated.</summary>
        static Dictionary<string, object> Values
        {
            get
            {
                if (values != null) return values;
                values = new Dictionary<string, object>();
                if (!File.Exists(FilePath)) return values;
                foreach (string line in File.ReadAllLines(FilePath))
                {
                    string[] p = line.Split('\t');
                    if (p.Length != 3) continue;
                    if (p[0] == "int") values[p[1]] = int.Parse(p[2], CultureInfo.InvariantCulture);
                    else if (p[0] == "float") values[p[1]] = float.Parse(p[2], CultureInfo.InvariantCulture);
                    else values[p[1]] = p[2];
                }
                return values;
            }
        }

        public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0f) => Values.TryGetValue(key, out object v) && v is float f ? f : defaultValue;
        public static string GetString(string key, string defaultValue = "") => Values.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
        public static void SetInt(string key, int value) => Values[key] = value;
        public static void SetFloat(string key, float value) => Values[key] = value;
        public static void SetString(string key, string value) => Values[key] = value;

        /// <summary>Erases every key, in memory and in the file.</summary>
        public static void DeleteAll()
        {
            Values.Clear();
            Save();
        }

        public static void Save()
        {
            var lines = new List<string>();
            foreach (var (key, value) in Values)
            {
                string type = value is int ? "int" : value is float ? "float" : "string";
                lines.Add(type + "\t" + key + "\t" + Convert.ToString(value, CultureInfo.InvariantCulture));
            }
            File.WriteAllLines(FilePath, lines);
        }

        /// <summary>Drops what was read, so the next use reads the file again.</summary>
        internal static void Forget() => values = null;
    }
}
