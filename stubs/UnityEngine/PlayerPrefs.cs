// Stand-in for Unity's PlayerPrefs, written for this project (the game is compiled without Unity).
// Values are kept in memory, read from a file in the data folder at first use and written by Save.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
    /// <summary>
    /// The game's data folder: the environment variable GAME_DATA_DIR, else ~/.cupcake-shop-data.
    /// The folder is created when asked for. Application.persistentDataPath returns this.
    /// </summary>
    internal static class DataDir
    {
        public const string EnvironmentVariable = "GAME_DATA_DIR";

        public static string Path
        {
            get
            {
                string dir = Environment.GetEnvironmentVariable(EnvironmentVariable);
                if (string.IsNullOrEmpty(dir))
                {
                    string home = Environment.GetFolderPath(Environment.SpecialFolder.UserProfile);
                    if (string.IsNullOrEmpty(home))
                        home = System.IO.Path.GetTempPath();
                    dir = System.IO.Path.Combine(home, ".cupcake-shop-data");
                }
                dir = System.IO.Path.GetFullPath(dir);
                Directory.CreateDirectory(dir);
                return dir;
            }
        }
    }

    /// <summary>
    /// Ints, floats and strings by key, as Unity's PlayerPrefs: a key holds one value of one type;
    /// reading it as another type gives the default. The file is "playerprefs.txt" in the data
    /// folder, one entry a line: type letter (i, f, s), tab, key, tab, value, with backslash,
    /// tab, carriage return and newline escaped (and a lone surrogate as \uXXXX).
    /// </summary>
    public static class PlayerPrefs
    {
        public const string FileName = "playerprefs.txt";

        private struct Entry
        {
            public char Type;     // 'i', 'f' or 's'
            public int Int;
            public float Float;
            public string String;
        }

        /// <summary>
        /// With this lock the methods can be called from any thread, where Unity's PlayerPrefs may
        /// be called only from the main thread and throws otherwise.
        /// </summary>
        private static readonly object gate = new object();
        private static Dictionary<string, Entry> values;
        private static string filePath;

        public static int GetInt(string key)
        {
            return GetInt(key, 0);
        }

        public static int GetInt(string key, int defaultValue)
        {
            lock (gate)
            {
                Entry e;
                return Find(key, out e) && e.Type == 'i' ? e.Int : defaultValue;
            }
        }

        public static void SetInt(string key, int value)
        {
            Put(key, new Entry { Type = 'i', Int = value });
        }

        public static float GetFloat(string key)
        {
            return GetFloat(key, 0f);
        }

        public static float GetFloat(string key, float defaultValue)
        {
            lock (gate)
            {
                Entry e;
                return Find(key, out e) && e.Type == 'f' ? e.Float : defaultValue;
            }
        }

        public static void SetFloat(string key, float value)
        {
            Put(key, new Entry { Type = 'f', Float = value });
        }

        public static string GetString(string key)
        {
            return GetString(key, "");
        }

        public static string GetString(string key, string defaultValue)
        {
            lock (gate)
            {
                Entry e;
                return Find(key, out e) && e.Type == 's' ? e.String : defaultValue;
            }
        }

        public static void SetString(string key, string value)
        {
            Put(key, new Entry { Type = 's', String = value ?? "" });
        }

        public static bool HasKey(string key)
        {
            lock (gate)
            {
                Entry e;
                return Find(key, out e);
            }
        }

        public static void DeleteKey(string key)
        {
            lock (gate)
            {
                EnsureLoaded();
                if (key != null)
                    values.Remove(key);
            }
        }

        /// <summary>Writes all values to the file (replacing it as a whole).</summary>
        public static void Save()
        {
            // Only this call writes the file here; Unity also writes preferences to disk when the
            // application quits, so values set without Save survive a quit there but are lost when
            // this process ends.
            lock (gate)
            {
                EnsureLoaded();
                var text = new StringBuilder();
                foreach (KeyValuePair<string, Entry> pair in values)
                {
                    Entry e = pair.Value;
                    string raw;
                    switch (e.Type)
                    {
                        case 'i': raw = e.Int.ToString(CultureInfo.InvariantCulture); break;
                        case 'f': raw = e.Float.ToString("R", CultureInfo.InvariantCulture); break;
                        default: raw = e.String; break;
                    }
                    text.Append(e.Type).Append('\t').Append(Escape(pair.Key)).Append('\t').Append(Escape(raw)).Append('\n');
                }
                string dir = System.IO.Path.GetDirectoryName(filePath);
                Directory.CreateDirectory(dir);
                string temp = filePath + ".tmp";
                File.WriteAllText(temp, text.ToString(), new UTF8Encoding(false));
                File.Move(temp, filePath, true);
            }
        }

        /// <summary>
        /// Drops the values in memory and reads the file again, from the data folder as it is now
        /// (GAME_DATA_DIR is read again): what a restart of the app does. Unsaved changes are lost.
        /// </summary>
        public static void Reload()
        {
            // Unity's PlayerPrefs has no such method; it exists only in this stub.
            lock (gate)
            {
                values = null;
                filePath = null;
                EnsureLoaded();
            }
        }

        private static bool Find(string key, out Entry e)
        {
            EnsureLoaded();
            if (key == null)
            {
                e = default(Entry);
                return false;
            }
            return values.TryGetValue(key, out e);
        }

        private static void Put(string key, Entry e)
        {
            if (key == null)
                throw new ArgumentNullException("key");
            lock (gate)
            {
                EnsureLoaded();
                values[key] = e;
            }
        }

        private static void EnsureLoaded()
        {
            if (values != null)
                return;
            filePath = System.IO.Path.Combine(DataDir.Path, FileName);
            var loaded = new Dictionary<string, Entry>();
            if (File.Exists(filePath))
            {
                foreach (string line in File.ReadAllLines(filePath, Encoding.UTF8))
                {
                    string[] parts = line.Split('\t');
                    if (parts.Length != 3 || parts[0].Length != 1)
                        continue;
                    string key = Unescape(parts[1]);
                    string raw = Unescape(parts[2]);
                    var e = new Entry { Type = parts[0][0] };
                    switch (e.Type)
                    {
                        case 'i':
                            if (!int.TryParse(raw, NumberStyles.Integer, CultureInfo.InvariantCulture, out e.Int)) continue;
                            break;
                        case 'f':
                            if (!float.TryParse(raw, NumberStyles.Float, CultureInfo.InvariantCulture, out e.Float)) continue;
                            break;
                        case 's':
                            e.String = raw;
                            break;
                        default:
                            continue;
                    }
                    loaded[key] = e;
                }
            }
            values = loaded;
        }

        private static string Escape(string s)
        {
            var b = new StringBuilder(s.Length);
            for (int i = 0; i < s.Length; i++)
            {
                char c = s[i];
                switch (c)
                {
                    case '\\': b.Append("\\\\"); break;
                    case '\t': b.Append("\\t"); break;
                    case '\n': b.Append("\\n"); break;
                    case '\r': b.Append("\\r"); break;
                    default:
                        if (char.IsHighSurrogate(c) && i + 1 < s.Length && char.IsLowSurrogate(s[i + 1]))
                        {
                            b.Append(c).Append(s[++i]);
                        }
                        else if (char.IsSurrogate(c))
                        {
                            // A lone surrogate cannot be written as UTF-8: kept as \uXXXX.
                            b.Append("\\u").Append(((int)c).ToString("X4", CultureInfo.InvariantCulture));
                        }
                        else
                        {
                            b.Append(c);
                        }
                        break;
                }
            }
            return b.ToString();
        }

        private static string Unescape(string s)
        {
            var b = new StringBuilder(s.Length);
            for (int i = 0; i < s.Length; i++)
            {
                char c = s[i];
                if (c == '\\' && i + 1 < s.Length)
                {
                    char n = s[++i];
                    switch (n)
                    {
                        case 't': b.Append('\t'); break;
                        case 'n': b.Append('\n'); break;
                        case 'r': b.Append('\r'); break;
                        case 'u':
                            int code;
                            if (i + 4 < s.Length && int.TryParse(s.Substring(i + 1, 4), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out code))
                            {
                                b.Append((char)code);
                                i += 4;
                            }
                            else
                            {
                                b.Append(n);
                            }
                            break;
                        default: b.Append(n); break;
                    }
                }
                else
                {
                    b.Append(c);
                }
            }
            return b.ToString();
        }
    }
}
