// Stand-in for UnityEngine.PlayerPrefs (Unity engine): key/value store kept in PlayerPrefs.txt under Application.persistentDataPath.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        const string FileName = "PlayerPrefs.txt";
        static readonly Dictionary<string, object> s_Values = new Dictionary<string, object>();
        static string s_LoadedPath;

        static string FilePath { get { return Path.Combine(Application.persistentDataPath, FileName); } }

        // Loads the file of the current persistent data path, again whenever that path changes.
        static Dictionary<string, object> Values
        {
            get
            {
                string path = FilePath;
                if (path == s_LoadedPath) return s_Values;
                s_LoadedPath = path;
                s_Values.Clear();
                if (!File.Exists(path)) return s_Values;
                foreach (string line in File.ReadAllLines(path))
                {
                    string[] parts = line.Split('\t');
                    if (parts.Length != 3) continue;
                    string key = Unescape(parts[0]), text = Unescape(parts[2]);
                    CultureInfo ci = CultureInfo.InvariantCulture;
                    if (parts[1] == "int") s_Values[key] = int.Parse(text, ci);
                    else if (parts[1] == "float") s_Values[key] = float.Parse(text, ci);
                    else s_Values[key] = text;
                }
                return s_Values;
            }
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            object v;
            return Values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue;
        }

        public static float GetFloat(string key, float defaultValue = 0f)
        {
            object v;
            return Values.TryGetValue(key, out v) && v is float ? (float)v : defaultValue;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            object v;
            return Values.TryGetValue(key, out v) && v is string ? (string)v : defaultValue;
        }

        public static void SetInt(string key, int value) { Set(key, value); }
        public static void SetFloat(string key, float value) { Set(key, value); }
        public static void SetString(string key, string value) { Set(key, value ?? ""); }

        static void Set(string key, object value)
        {
            Values[key] = value;
            // This stub writes the whole file on every Set. Unity keeps changes in memory until
            // Save is called or the application quits.
            Save();
        }

        public static bool HasKey(string key) { return Values.ContainsKey(key); }

        public static void DeleteKey(string key)
        {
            if (Values.Remove(key)) Save();
        }

        public static void DeleteAll()
        {
            Values.Clear();
            Save();
        }

        public static void Save()
        {
            StringBuilder sb = new StringBuilder();
            foreach (KeyValuePair<string, object> kv in Values)
            {
                string type = kv.Value is int ? "int" : (kv.Value is float ? "float" : "string");
                string text = Convert.ToString(kv.Value, CultureInfo.InvariantCulture);
                sb.Append(Escape(kv.Key)).Append('\t').Append(type).Append('\t').Append(Escape(text)).Append('\n');
            }
            File.WriteAllText(FilePath, sb.ToString());
        }

        static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r"); }

        static string Unescape(string s)
        {
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                char c = s[i];
                if (c == '\\' && i + 1 < s.Length)
                {
                    c = s[++i];
                    c = c == 't' ? '\t' : (c == 'n' ? '\n' : (c == 'r' ? '\r' : c));
                }
                sb.Append(c);
            }
            return sb.ToString();
        }
    }
}
