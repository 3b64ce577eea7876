// Stand-in for the engine's saved settings (UnityEngine.PlayerPrefs): kept in a text file (env PLAYERPREFS_PATH, default "player.prefs"), written on every Set and Save.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        private static readonly Dictionary<string, string> values = new Dictionary<string, string>();
        private static string path = Environment.GetEnvironmentVariable("PLAYERPREFS_PATH") ?? "player.prefs";

        static PlayerPrefs()
        {
            Load();
        }

        // Uses another file (tests) and reads it.
        public static void SetPath(string file)
        {
            path = file;
            Load();
        }

        // One entry a line: escaped key, tab, escaped value.
        internal static void Load()
        {
            values.Clear();
            if (!File.Exists(path))
            {
                return;
            }
            foreach (string line in File.ReadAllLines(path))
            {
                string[] parts = line.Split('\t');
                if (parts.Length == 2)
                {
                    values[Unescape(parts[0])] = Unescape(parts[1]);
                }
            }
        }

        public static void Save()
        {
            var sb = new StringBuilder();
            foreach (var pair in values)
            {
                sb.Append(Escape(pair.Key)).Append('\t').Append(Escape(pair.Value)).Append('\n');
            }
            File.WriteAllText(path, sb.ToString());
        }

        private static string Escape(string s) => s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");

        private static string Unescape(string s)
        {
            var sb = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                char c = s[i];
                if (c == '\\' && i + 1 < s.Length)
                {
                    c = s[++i];
                    c = c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c;
                }
                sb.Append(c);
            }
            return sb.ToString();
        }

        public static bool HasKey(string key) => values.ContainsKey(key);

        public static void SetString(string key, string value)
        {
            values[key] = value ?? "";
            // Every set writes the whole file, unlike Unity, which keeps changes in memory until
            // Save or application quit.
            Save();
        }

        public static string GetString(string key) => values.TryGetValue(key, out string v) ? v : "";
    }
}
