// Stand-in for the Unity engine (UnityEngine): Application (platform, persistentDataPath, Quit),
// RuntimePlatform, and PlayerPrefs (kept in the file PlayerPrefs.txt under persistentDataPath).
// Hooks: the environment variable SLOTS_PERSISTENT_PATH sets persistentDataPath (default: the
// folder "PersistentData" under the current directory); Application.platform is settable
// (default Android); Application.HasQuit tells whether Quit() was called.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        OSXEditor = 0,
        OSXPlayer = 1,
        WindowsPlayer = 2,
        WindowsEditor = 7,
        IPhonePlayer = 8,
        Android = 11,
        LinuxPlayer = 13,
        LinuxEditor = 16
    }

    public static class Application
    {
        public const string PersistentPathVariable = "SLOTS_PERSISTENT_PATH";

        /// <summary>
        /// Settable here, and Android until set, unlike Unity, where Application.platform is
        /// read-only and reports the platform the player actually runs on.
        /// </summary>
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.Android;

        /// <summary>True once Quit() was called.</summary>
        public static bool HasQuit { get; private set; }

        private static string s_PathFrom;
        private static string s_Path;

        /// <summary>SLOTS_PERSISTENT_PATH, else "PersistentData" under the current directory; made if missing.</summary>
        public static string persistentDataPath
        {
            get
            {
                string env = Environment.GetEnvironmentVariable(PersistentPathVariable);
                string from = string.IsNullOrEmpty(env)
                    ? Path.Combine(Directory.GetCurrentDirectory(), "PersistentData")
                    : env;
                lock (typeof(Application))
                {
                    if (from != s_PathFrom || !Directory.Exists(s_Path))
                    {
                        s_Path = Path.GetFullPath(from);
                        Directory.CreateDirectory(s_Path);
                        s_PathFrom = from;
                    }
                    return s_Path;
                }
            }
        }

        /// <summary>Records the quit and saves PlayerPrefs (the player does not exit here).</summary>
        public static void Quit()
        {
            HasQuit = true;
            Debug.Log("Application.Quit() called");
            PlayerPrefs.Save();
        }

        /// <summary>
        /// Unity's Application has no such member; it puts HasQuit and platform back to the values
        /// they start with in this stub.
        /// </summary>
        internal static void ResetState()
        {
            HasQuit = false;
            platform = RuntimePlatform.Android;
        }
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Prefs are kept in one tab-separated text file under persistentDataPath, unlike Unity,
        /// which stores them in a platform store such as the registry on Windows or
        /// SharedPreferences on Android.
        /// </summary>
        private const string FileName = "PlayerPrefs.txt";

        private static readonly object s_Lock = new object();
        private static Dictionary<string, KeyValuePair<char, string>> s_Values;
        private static string s_LoadedFrom;
        private static bool s_ExitHooked;

        public static void SetInt(string key, int value)
        {
            Set(key, 'i', value.ToString(CultureInfo.InvariantCulture));
        }

        public static int GetInt(string key)
        {
            return GetInt(key, 0);
        }

        public static int GetInt(string key, int defaultValue)
        {
            string text = Get(key, 'i');
            return text == null ? defaultValue : int.Parse(text, CultureInfo.InvariantCulture);
        }

        public static void SetFloat(string key, float value)
        {
            Set(key, 'f', value.ToString("R", CultureInfo.InvariantCulture));
        }

        public static float GetFloat(string key)
        {
            return GetFloat(key, 0f);
        }

        public static float GetFloat(string key, float defaultValue)
        {
            string text = Get(key, 'f');
            return text == null ? defaultValue : float.Parse(text, CultureInfo.InvariantCulture);
        }

        public static void SetString(string key, string value)
        {
            Set(key, 's', value ?? string.Empty);
        }

        public static string GetString(string key)
        {
            return GetString(key, string.Empty);
        }

        public static string GetString(string key, string defaultValue)
        {
            string text = Get(key, 's');
            return text ?? defaultValue;
        }

        public static bool HasKey(string key)
        {
            lock (s_Lock)
            {
                return Values().ContainsKey(key);
            }
        }

        public static void DeleteKey(string key)
        {
            lock (s_Lock)
            {
                Values().Remove(key);
            }
        }

        /// <summary>Writes every key to persistentDataPath/PlayerPrefs.txt.</summary>
        public static void Save()
        {
            lock (s_Lock)
            {
                Dictionary<string, KeyValuePair<char, string>> values = Values();
                StringBuilder sb = new StringBuilder();
                foreach (KeyValuePair<string, KeyValuePair<char, string>> entry in values)
                {
                    sb.Append(entry.Value.Key).Append('\t').Append(Escape(entry.Key)).Append('\t')
                        .Append(Escape(entry.Value.Value)).Append('\n');
                }
                File.WriteAllText(s_LoadedFrom, sb.ToString(), new UTF8Encoding(false));
            }
        }

        /// <summary>Forgets the values held in memory (not the file); the next use reads the file again.</summary>
        internal static void ResetCache()
        {
            lock (s_Lock)
            {
                s_Values = null;
                s_LoadedFrom = null;
            }
        }

        private static void Set(string key, char type, string value)
        {
            lock (s_Lock)
            {
                Values()[key] = new KeyValuePair<char, string>(type, value);
            }
        }

        private static string Get(string key, char type)
        {
            lock (s_Lock)
            {
                KeyValuePair<char, string> value;
                if (Values().TryGetValue(key, out value) && value.Key == type)
                {
                    return value.Value;
                }
                return null;
            }
        }

        /// <summary>The values of the current persistentDataPath (read again when that path changes).</summary>
        private static Dictionary<string, KeyValuePair<char, string>> Values()
        {
            string path = Path.Combine(Application.persistentDataPath, FileName);
            if (s_Values != null && s_LoadedFrom == path)
            {
                return s_Values;
            }
            s_Values = new Dictionary<string, KeyValuePair<char, string>>();
            s_LoadedFrom = path;
            if (!s_ExitHooked)
            {
                s_ExitHooked = true;
                AppDomain.CurrentDomain.ProcessExit += delegate
                {
                    try
                    {
                        if (s_Values != null)
                        {
                            Save();
                        }
                    }
                    catch (Exception)
                    {
                    }
                };
            }
            if (File.Exists(path))
            {
                foreach (string line in File.ReadAllText(path, Encoding.UTF8).Split('\n'))
                {
                    string[] parts = line.Split('\t');
                    if (parts.Length == 3 && parts[0].Length == 1)
                    {
                        s_Values[Unescape(parts[1])] = new KeyValuePair<char, string>(parts[0][0], Unescape(parts[2]));
                    }
                }
            }
            return s_Values;
        }

        private static string Escape(string s)
        {
            return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
        }

        private static string Unescape(string s)
        {
            StringBuilder sb = new StringBuilder(s.Length);
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] == '\\' && i + 1 < s.Length)
                {
                    i++;
                    sb.Append(s[i] == 't' ? '\t' : s[i] == 'n' ? '\n' : s[i] == 'r' ? '\r' : s[i]);
                }
                else
                {
                    sb.Append(s[i]);
                }
            }
            return sb.ToString();
        }
    }
}
