// Stand-in for the Unity engine: Time (simulated), Debug, Application, PlayerPrefs (kept in a file), Input,
// QualitySettings and Resources (blank placeholders, or the prefabs that the host registered).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float unscaledTime { get; private set; }
        public static int frameCount { get; private set; }
        public static float timeScale = 1f;

        static double scaled, unscaled;
        /// <summary>The wall clock when the game's clock started.</summary>
        internal static DateTime started = DateTime.Now;
        public static double timeAsDouble => scaled;

        internal static void Advance(float step)
        {
            frameCount++;
            deltaTime = step * timeScale;
            unscaled += step;
            scaled += deltaTime;
            unscaledTime = (float)unscaled;
            time = (float)scaled;
        }
        internal static void Reset() { started = DateTime.Now; scaled = unscaled = 0; time = deltaTime = unscaledTime = 0f; frameCount = 0; timeScale = 1f; }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.Out.WriteLine(message);
        public static void LogWarning(object message) => Console.Error.WriteLine("Warning: " + message);
        public static void LogError(object message) => Console.Error.WriteLine("Error: " + message);
    }

    public enum NetworkReachability { NotReachable, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        /// <summary>
        /// A plain field that stays at local-network reach unless something assigns it, unlike
        /// Unity's read-only property, which reports the device's real connection.
        /// </summary>
        public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        /// <summary>The last address that the game asked the system to open.</summary>
        public static string openedURL;
        /// <summary>
        /// Only records and prints the address and opens nothing, unlike Unity, which hands it to
        /// the system's browser or handler.
        /// </summary>
        public static void OpenURL(string url)
        {
            openedURL = url;
            Console.Out.WriteLine("[opens " + url + "]");
        }
    }

    public static class PlayerPrefs
    {
        /// <summary>The file that keeps the values between runs.</summary>
        public static string path = Environment.GetEnvironmentVariable("DRAGONRAISER_PREFS")
            ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "DragonRaiser", "PlayerPrefs.txt");
        static Dictionary<string, string> values;
        static string loadedFrom;

        static Dictionary<string, string> Values()
        {
            if (values != null && loadedFrom == path) return values;
            loadedFrom = path;
            values = new Dictionary<string, string>();
            if (File.Exists(path))
                foreach (string line in File.ReadAllLines(path))
                {
                    int tab = line.IndexOf('\t');
                    if (tab > 0) values[Uri.UnescapeDataString(line.Substring(0, tab))] = Uri.UnescapeDataString(line.Substring(tab + 1));
                }
            return values;
        }

        /// <summary>
        /// Every write rewrites the whole file at once, unlike Unity, which keeps changes in memory
        /// until PlayerPrefs.Save or quitting.
        /// </summary>
        static void Set(string key, string value)
        {
            Values()[key] = value;
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path)));
            File.WriteAllLines(path, values.Select(kv => Uri.EscapeDataString(kv.Key) + "\t" + Uri.EscapeDataString(kv.Value)));
        }

        public static void SetString(string key, string value) => Set(key, value ?? "");
        public static void SetInt(string key, int value) => Set(key, value.ToString(CultureInfo.InvariantCulture));
        public static void SetFloat(string key, float value) => Set(key, value.ToString("R", CultureInfo.InvariantCulture));
        /// <summary>
        /// All three kinds share one string store, so GetString also returns what SetInt wrote and
        /// GetFloat parses an int, unlike Unity, where a read of another kind gives the default.
        /// </summary>
        public static string GetString(string key, string defaultValue = "") => Values().TryGetValue(key, out string v) ? v : defaultValue;
        public static int GetInt(string key, int defaultValue = 0) =>
            Values().TryGetValue(key, out string v) && int.TryParse(v, NumberStyles.Integer, CultureInfo.InvariantCulture, out int i) ? i : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0f) =>
            Values().TryGetValue(key, out string v) && float.TryParse(v, NumberStyles.Float, CultureInfo.InvariantCulture, out float f) ? f : defaultValue;
    }

    public enum KeyCode { Tab, Space, LeftShift, W, S, Mouse0, Q, C, Mouse1 }

    public static class Input
    {
        static readonly HashSet<KeyCode> down = new HashSet<KeyCode>(), held = new HashSet<KeyCode>(), pressed = new HashSet<KeyCode>();
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        /// <summary>The host presses a key: down during the next frame.</summary>
        public static void PressKey(KeyCode key) => pressed.Add(key);
        /// <summary>The host holds a key (or lets it go).</summary>
        public static void HoldKey(KeyCode key, bool hold) { if (hold) { held.Add(key); pressed.Add(key); } else held.Remove(key); }
        /// <summary>The host sets an axis (-1..1), such as "Vertical".</summary>
        public static void SetAxis(string axis, float value) => axes[axis] = value;

        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static bool GetKey(KeyCode key) => held.Contains(key) || down.Contains(key);
        /// <summary>An axis the host set, else the keys of the default input settings (Vertical: W ahead, S back).</summary>
        public static float GetAxis(string axis) => axes.TryGetValue(axis, out float v) ? v
            : axis == "Vertical" ? (GetKey(KeyCode.W) ? 1f : 0f) - (GetKey(KeyCode.S) ? 1f : 0f) : 0f;

        internal static void BeginFrame()
        {
            down.Clear();
            down.UnionWith(pressed);
            pressed.Clear();
        }
        internal static void Reset() { down.Clear(); held.Clear(); pressed.Clear(); axes.Clear(); }
    }

    public static class QualitySettings
    {
        public static int level = 3;
        public static void SetQualityLevel(int index) => level = index;
        public static int GetQualityLevel() => level;
    }

    public static class Resources
    {
        public static Object Load(string path) => Engine.LoadAsset(path, typeof(Object));
        public static Object Load(string path, Type systemTypeInstance) => Engine.LoadAsset(path, systemTypeInstance);
        public static T Load<T>(string path) where T : Object => (T)Engine.LoadAsset(path, typeof(T));
    }
}
