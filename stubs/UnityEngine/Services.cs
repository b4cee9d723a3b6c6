// Stand-in for the Unity engine: Time, Debug, Application, PlayerPrefs (kept in one file), Screen
// and LayerMask (the project's layer table).
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float timeScale { get; set; } = 1;
        public static float time { get; private set; }
        public static float realtimeSinceStartup { get; private set; }
        /// <summary>
        /// Returns the raw deltaTime; in Unity, smoothDeltaTime is a smoothed value taken over
        /// recent frames.
        /// </summary>
        public static float smoothDeltaTime { get { return deltaTime; } }
        public static int frameCount { get; private set; }

        internal static void BeginFrame(float step)
        {
            frameCount++;
            realtimeSinceStartup += step;
            deltaTime = step * timeScale;
            time += deltaTime;
        }
        internal static void LevelLoaded() { }
        internal static void Reset()
        {
            deltaTime = 0; time = 0; realtimeSinceStartup = 0; frameCount = 0; timeScale = 1;
        }
    }

    public enum LogType { Error, Assert, Warning, Log, Exception }

    public static class Debug
    {
        static void Write(LogType type, object message)
        {
            string text = message == null ? "Null" : message.ToString();
            Console.WriteLine(type == LogType.Log ? text : type + ": " + text);
            Application.Raise(text, type);
        }
        public static void Log(object message) { Write(LogType.Log, message); }
        public static void LogWarning(object message) { Write(LogType.Warning, message); }
        public static void LogError(object message) { Write(LogType.Error, message); }
        public static void LogException(Exception e) { Write(LogType.Exception, e); }
        /// <summary>
        /// Draws nothing; in the editor, Unity draws these lines in the Scene view.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
        public static void DrawRay(Vector3 start, Vector3 dir) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
    }

    public enum RuntimePlatform { OSXEditor = 0, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }
    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        public static event LogCallback logMessageReceived;
        /// <summary>
        /// Listeners always get an empty stack trace; Unity passes the stack trace of the logged
        /// message.
        /// </summary>
        internal static void Raise(string text, LogType type) { logMessageReceived?.Invoke(text, "", type); }

        /// <summary>The device the stand-in plays; the host sets Android.</summary>
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.LinuxPlayer;
        public static bool isPlaying { get { return true; } }
        public static bool isEditor { get { return false; } }
        /// <summary>
        /// Always reports a local network; Unity reports the device's actual connection.
        /// </summary>
        public static NetworkReachability internetReachability { get { return NetworkReachability.ReachableViaLocalAreaNetwork; } }

        /// <summary>The folder of saves: the environment variable GAME_DATA_PATH, else the working folder.</summary>
        public static string persistentDataPath
        {
            get { return Environment.GetEnvironmentVariable("GAME_DATA_PATH") ?? Directory.GetCurrentDirectory(); }
        }

        public static string loadedLevelName { get; internal set; } = "";
        public static void LoadLevel(string name) { Engine.LoadLevel(name, null); }
        public static AsyncOperation LoadLevelAsync(string name)
        {
            var op = new AsyncOperation();
            Engine.LoadLevel(name, op);
            return op;
        }
    }

    /// <summary>Preferences kept in persistentDataPath/PlayerPrefs.txt, written on every change.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, object> s_values;
        static string s_loadedFrom;

        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

        static Dictionary<string, object> Values
        {
            get
            {
                if (s_values != null && s_loadedFrom == FilePath) return s_values;
                s_values = new Dictionary<string, object>();
                s_loadedFrom = FilePath;
                if (!File.Exists(FilePath)) return s_values;
                foreach (string line in File.ReadAllLines(FilePath))
                {
                    string[] f = line.Split('\t');
                    if (f.Length != 3) continue;
                    string key = Uri.UnescapeDataString(f[0]), v = Uri.UnescapeDataString(f[2]);
                    s_values[key] = f[1] == "i" ? int.Parse(v) : f[1] == "f" ? (object)float.Parse(v, System.Globalization.CultureInfo.InvariantCulture) : v;
                }
                return s_values;
            }
        }

        /// <summary>
        /// Every change is written to the file at once; Unity keeps changes in memory until Save is
        /// called or the application quits.
        /// </summary>
        static void Set(string key, object value) { Values[key] = value; Save(); }
        static T Get<T>(string key, T def) { object v; return Values.TryGetValue(key, out v) && v is T t ? t : def; }

        public static void SetInt(string key, int value) { Set(key, value); }
        public static void SetFloat(string key, float value) { Set(key, value); }
        public static void SetString(string key, string value) { Set(key, value); }
        public static int GetInt(string key) { return Get(key, 0); }
        public static int GetInt(string key, int defaultValue) { return Get(key, defaultValue); }
        public static float GetFloat(string key) { return Get(key, 0f); }
        public static float GetFloat(string key, float defaultValue) { return Get(key, defaultValue); }
        public static string GetString(string key) { return Get(key, ""); }
        public static string GetString(string key, string defaultValue) { return Get(key, defaultValue); }
        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        public static void DeleteKey(string key) { Values.Remove(key); Save(); }
        public static void DeleteAll() { Values.Clear(); Save(); }

        public static void Save()
        {
            var lines = new List<string>();
            foreach (var kv in Values)
            {
                string type = kv.Value is int ? "i" : kv.Value is float ? "f" : "s";
                string v = kv.Value is float f ? f.ToString("R", System.Globalization.CultureInfo.InvariantCulture) : kv.Value.ToString();
                lines.Add(Uri.EscapeDataString(kv.Key) + "\t" + type + "\t" + Uri.EscapeDataString(v));
            }
            Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
            File.WriteAllLines(FilePath, lines);
        }
    }

    public static class Screen
    {
        /// <summary>
        /// These are fixed defaults that the host may set; Unity reads the size and dpi from the
        /// display, and its width and height cannot be set.
        /// </summary>
        public static int width { get; set; } = 1280;
        public static int height { get; set; } = 720;
        public static float dpi { get; set; } = 320;
    }

    public struct LayerMask
    {
        /// <summary>Unity's built-in layers and the project's own (8 and up).</summary>
        static readonly string[] s_names = {
            "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "",
            "Player", "Terrain", "Ground", "AICar", "ATCollider", "CanCollision", "DynamicWaterPlaneCollider", "TaskProps",
            "Soil", "IsTrigger", "3DADs", "ProFlare", "arm3", "boolground" };

        int m_Mask;
        public int value { get { return m_Mask; } set { m_Mask = value; } }
        public static implicit operator int(LayerMask mask) { return mask.m_Mask; }
        public static implicit operator LayerMask(int mask) { return new LayerMask { m_Mask = mask }; }

        public static int NameToLayer(string layerName)
        {
            int i = string.IsNullOrEmpty(layerName) ? -1 : Array.IndexOf(s_names, layerName);
            return i;
        }
        public static string LayerToName(int layer) { return layer >= 0 && layer < s_names.Length ? s_names[layer] : ""; }
    }
}
