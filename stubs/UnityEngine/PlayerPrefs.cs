// Stand-in for the game engine's UnityEngine API: PlayerPrefs, kept in a text file in
// Application.persistentDataPath, one "type<TAB>key<TAB>value" line each.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        const string FileName = "prefs.txt";
        static Dictionary<string, object> values;

        /// <summary>The saved values, read from the file at first use.</summary>
        static Dictionary<string, object> Values
        {
            get
            {
                if (values != null)
                    return values;
                values = new Dictionary<string, object>();
                string path = Path.Combine(Application.persistentDataPath, FileName);
                if (File.Exists(path))
                    foreach (string line in File.ReadAllLines(path))
                    {
                        string[] parts = line.Split('\t');
                        if (parts.Length != 3)
                            continue;
                        string key = Unescape(parts[1]), value = Unescape(parts[2]);
                        if (parts[0] == "int")
                            values[key] = int.Parse(value, CultureInfo.InvariantCulture);
                        else
                            values[key] = value;
                    }
                return values;
            }
        }

        /// <summary>
        /// Values set here stay in memory until Save writes the file. Unity also writes them when
        /// the application quits, but this stub saves nothing unless Save is called, and Forget
        /// drops whatever was not saved.
        /// </summary>
        public static void SetInt(string key, int value)
        {
            Values[key] = value;
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return Values.TryGetValue(key, out object value) && value is int i ? i : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            Values[key] = value;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return Values.TryGetValue(key, out object value) && value is string s ? s : defaultValue;
        }

        public static bool HasKey(string key)
        {
            return Values.ContainsKey(key);
        }

        public static void DeleteKey(string key)
        {
            Values.Remove(key);
        }

        /// <summary>Writes every value to the file.</summary>
        public static void Save()
        {
            var lines = Values.Select(pair => (pair.Value is int ? "int" : "string") + "\t"
                + Escape(pair.Key) + "\t" + Escape(Convert.ToString(pair.Value, CultureInfo.InvariantCulture)));
            File.WriteAllLines(Path.Combine(Application.persistentDataPath, FileName), lines);
        }

        /// <summary>Drops the values in memory, so the next use reads the file again.</summary>
        internal static void Forget()
        {
            values = null;
        }

        static string Escape(string text)
        {
            return text.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
        }

        static string Unescape(string text)
        {
            var result = new StringBuilder();
            for (int i = 0; i < text.Length; i++)
            {
                if (text[i] != '\\' || i + 1 == text.Length)
                {
                    result.Append(text[i]);
                    continue;
                }
                char next = text[++i];
                result.Append(next == 't' ? '\t' : next == 'n' ? '\n' : next == 'r' ? '\r' : next);
            }
            return result.ToString();
        }
    }
}
