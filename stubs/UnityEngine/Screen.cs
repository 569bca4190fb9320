// Stand-in for the Unity engine's Screen, LayerMask, Debug, Gizmos and PlayerPrefs (UnityEngine namespace): no
// renderer, the screen is what the host says, prefs live in a plain text file. Not the real engine.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine
{
    /// <summary>
    /// Screen size, layer names and log lines go back to their defaults on each Host reset through
    /// the Resetting event, while PlayerPrefs drops only its copy in memory and reloads its text
    /// file on next use.
    /// </summary>
    public enum ScreenOrientation { Unknown = 0, Portrait = 1, PortraitUpsideDown = 2, LandscapeLeft = 3, LandscapeRight = 4, AutoRotation = 5, Landscape = 3 }

    public sealed class SleepTimeout
    {
        public const int SystemSetting = -2;
    }

    /// <summary>Set by the host (Host.SetScreen); 800 x 480 landscape by default.</summary>
    public sealed class Screen
    {
        /// <summary>
        /// Unity's Screen.width and height are read-only and report the real display; here they are
        /// plain settable values that start at 800 by 480 until the host changes them.
        /// </summary>
        public static int width { get; set; }
        public static int height { get; set; }
        public static ScreenOrientation orientation { get; set; }
        public static int sleepTimeout { get; set; }

        static Screen() { Host.Resetting += ResetState; ResetState(); }
        static void ResetState()
        {
            width = 800; height = 480; orientation = ScreenOrientation.LandscapeLeft; sleepTimeout = SleepTimeout.SystemSetting;
        }
    }

    public struct LayerMask
    {
        static readonly string[] names = new string[32];
        int m_Mask;

        static LayerMask() { Host.Resetting += ResetNames; ResetNames(); }
        static void ResetNames()
        {
            Array.Clear(names, 0, names.Length);
            names[0] = "Default"; names[1] = "TransparentFX"; names[2] = "Ignore Raycast"; names[4] = "Water";
        }
        internal static void SetName(int layer, string name) { names[layer] = name; }

        public int value { get { return m_Mask; } set { m_Mask = value; } }
        public static implicit operator int(LayerMask mask) { return mask.m_Mask; }
        public static implicit operator LayerMask(int mask) { return new LayerMask { m_Mask = mask }; }

        public static int NameToLayer(string layerName) { return Array.IndexOf(names, layerName); }
    }

    /// <summary>Writes to the console and keeps each line in Host.logs.</summary>
    public sealed class Debug
    {
        static void Write(string kind, object message)
        {
            string line = kind + ": " + (message == null ? "Null" : message.ToString());
            Host.logs.Add(line);
            Console.WriteLine(line);
        }
        public static void Log(object message) { Write("Log", message); }
        /// <summary>
        /// The context object is ignored in these overloads, while Unity uses it to highlight that
        /// object when the message is selected in the editor console.
        /// </summary>
        public static void Log(object message, Object context) { Write("Log", message); }
        public static void LogWarning(object message) { Write("Warning", message); }
        public static void LogWarning(object message, Object context) { Write("Warning", message); }
        public static void LogError(object message) { Write("Error", message); }
        public static void LogError(object message, Object context) { Write("Error", message); }
        // Lines are drawn by a renderer; the stand-in has none.
        public static void DrawLine(Vector3 start, Vector3 end) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }
        public static void DrawRay(Vector3 start, Vector3 dir) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
    }

    /// <summary>Editor drawing: kept colour only, nothing is drawn (no renderer).</summary>
    public sealed class Gizmos
    {
        public static Color color { get; set; } = Color.white;
        public static void DrawLine(Vector3 from, Vector3 to) { }
        public static void DrawWireSphere(Vector3 center, float radius) { }
        public static void DrawIcon(Vector3 center, string name) { }
    }

    /// <summary>Kept in a plain text file (path from PLAYERPREFS_FILE, default "playerprefs.txt" in the working
    /// folder), read on first use and written on each change, so a later start reads what an earlier one saved.
    /// One entry a line: type (i, f, s), key and value, tab separated, with \ tab and line breaks escaped.</summary>
    public sealed class PlayerPrefs
    {
        static Dictionary<string, KeyValuePair<char, string>> prefs;
        static string file;

        static PlayerPrefs() { Host.Resetting += () => prefs = null; }

        static Dictionary<string, KeyValuePair<char, string>> Prefs
        {
            get
            {
                if (prefs != null) return prefs;
                prefs = new Dictionary<string, KeyValuePair<char, string>>();
                file = Environment.GetEnvironmentVariable("PLAYERPREFS_FILE");
                if (string.IsNullOrEmpty(file)) file = "playerprefs.txt";
                if (File.Exists(file))
                    foreach (string line in File.ReadAllLines(file, Encoding.UTF8))
                    {
                        string[] parts = line.Split('\t');
                        if (parts.Length == 3 && parts[0].Length == 1)
                            prefs[Unescape(parts[1])] = new KeyValuePair<char, string>(parts[0][0], Unescape(parts[2]));
                    }
                return prefs;
            }
        }

        static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r"); }
        static string Unescape(string s)
        {
            var sb = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] != '\\' || i + 1 == s.Length) { sb.Append(s[i]); continue; }
                char c = s[++i];
                sb.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
            }
            return sb.ToString();
        }

        /// <summary>
        /// Every Set rewrites the whole file at once, whereas Unity holds changes in memory until
        /// Save is called or the application quits.
        /// </summary>
        static void Set(string key, char type, string value) { Prefs[key] = new KeyValuePair<char, string>(type, value); Save(); }
        static bool TryGet(string key, char type, out string value)
        {
            KeyValuePair<char, string> entry;
            bool found = Prefs.TryGetValue(key, out entry) && entry.Key == type;
            value = found ? entry.Value : null;
            return found;
        }

        public static void SetInt(string key, int value) { Set(key, 'i', value.ToString(CultureInfo.InvariantCulture)); }
        public static void SetFloat(string key, float value) { Set(key, 'f', value.ToString("R", CultureInfo.InvariantCulture)); }
        public static void SetString(string key, string value) { Set(key, 's', value ?? ""); }

        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue)
        {
            string v; int result;
            return TryGet(key, 'i', out v) && int.TryParse(v, NumberStyles.Integer, CultureInfo.InvariantCulture, out result) ? result : defaultValue;
        }
        public static float GetFloat(string key) { return GetFloat(key, 0f); }
        public static float GetFloat(string key, float defaultValue)
        {
            string v; float result;
            return TryGet(key, 'f', out v) && float.TryParse(v, NumberStyles.Float, CultureInfo.InvariantCulture, out result) ? result : defaultValue;
        }
        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string defaultValue) { string v; return TryGet(key, 's', out v) ? v : defaultValue; }

        public static bool HasKey(string key) { return Prefs.ContainsKey(key); }
        public static void DeleteAll() { Prefs.Clear(); Save(); }

        public static void Save()
        {
            var lines = Prefs.Select(p => p.Value.Key + "\t" + Escape(p.Key) + "\t" + Escape(p.Value.Value));
            string dir = Path.GetDirectoryName(Path.GetFullPath(file));
            if (!string.IsNullOrEmpty(dir)) Directory.CreateDirectory(dir);
            File.WriteAllLines(file, lines, new UTF8Encoding(false));
        }
    }

    public static partial class Host
    {
        /// <summary>Every Debug.Log / LogWarning / LogError line ("Log: ...", "Warning: ...", "Error: ...").</summary>
        public static readonly List<string> logs = new List<string>();
        static bool logsHooked = HookLogs();
        static bool HookLogs() { Resetting += () => logs.Clear(); return true; }

        public static void SetScreen(int width, int height, ScreenOrientation orientation)
        {
            Screen.width = width; Screen.height = height; Screen.orientation = orientation;
        }
        public static void SetScreen(int width, int height)
        {
            SetScreen(width, height, width >= height ? ScreenOrientation.LandscapeLeft : ScreenOrientation.Portrait);
        }
        /// <summary>Names a user layer (8..31) for LayerMask.NameToLayer; Reset keeps only the built-in names.</summary>
        public static void SetLayerName(int layer, string name) { LayerMask.SetName(layer, name); }
    }
}
