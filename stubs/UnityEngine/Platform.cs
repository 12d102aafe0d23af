// Stands in for Unity's platform services: Time (simulated), Random, Input (set by the host), PlayerPrefs (a file), Debug (stdout), Application, SystemInfo, attributes.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class Time
    {
        static double now, real;

        public static float time { get { return (float)now; } }
        public static float deltaTime { get; private set; }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float realtimeSinceStartup { get { return (float)real; } }
        public static float timeScale { get; set; } = 1f;

        internal static void Advance()
        {
            // Every frame lasts exactly fixedDeltaTime (0.02 s by default) scaled by timeScale, so
            // ten frames at scale 1 advance time by 0.2 s, unlike Unity, where deltaTime follows
            // the real frame time.
            deltaTime = fixedDeltaTime * timeScale;
            now += deltaTime;
            // realtimeSinceStartup counts simulated frames at fixedDeltaTime each, not wall-clock
            // time as in Unity.
            real += fixedDeltaTime;
        }

        internal static void Reset()
        {
            now = real = 0;
            deltaTime = 0f;
            fixedDeltaTime = 0.02f;
            timeScale = 1f;
        }
    }

    public static class Random
    {
        static System.Random rng = new System.Random(0);

        internal static void Seed(int seed) { rng = new System.Random(seed); }
        public static int Range(int min, int max) { return min < max ? rng.Next(min, max) : min; }
        public static float Range(float min, float max) { return min + (float)rng.NextDouble() * (max - min); }
        /// <summary>
        /// NextDouble never returns 1, so value and Range(float) never reach their maximum here,
        /// unlike Unity's, which include it.
        /// </summary>
        public static float value { get { return (float)rng.NextDouble(); } }
    }

    public static class Input
    {
        static bool held, wasHeld, nextHeld;
        static Vector3 position, nextPosition;
        static HashSet<KeyCode> keys = new HashSet<KeyCode>(), nextKeys = new HashSet<KeyCode>();

        public static Vector3 mousePosition { get { return position; } }
        public static bool GetKeyDown(KeyCode key) { return keys.Contains(key); }
        /// <summary>
        /// Only button 0 is simulated; any other button always reads false, unlike Unity.
        /// </summary>
        public static bool GetMouseButton(int button) { return button == 0 && held; }
        public static bool GetMouseButtonDown(int button) { return button == 0 && held && !wasHeld; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && !held && wasHeld; }

        // Host side: the state takes effect with the next frame.
        public static void SetMouse(Vector2 position, bool pressed)
        {
            nextPosition = position;
            nextHeld = pressed;
        }

        public static void PressKey(KeyCode key) { nextKeys.Add(key); }

        internal static void NextFrame()
        {
            wasHeld = held;
            held = nextHeld;
            position = nextPosition;
            HashSet<KeyCode> k = keys;
            keys = nextKeys;
            nextKeys = k;
            nextKeys.Clear();
        }

        internal static void Reset()
        {
            held = wasHeld = nextHeld = false;
            position = nextPosition = new Vector3();
            keys.Clear();
            nextKeys.Clear();
        }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, string[]> data;

        static string FilePath { get { return Path.Combine(EngineHost.DataPath, "PlayerPrefs.json"); } }

        static Dictionary<string, string[]> Data
        {
            get
            {
                if (data == null)
                    data = File.Exists(FilePath) ? JsonSerializer.Deserialize<Dictionary<string, string[]>>(File.ReadAllText(FilePath)) : new Dictionary<string, string[]>();
                return data;
            }
        }

        // Host side: forget the values in memory; the file is read again on the next use.
        public static void Reload() { data = null; }

        // Every change is written at once; Save is there for callers that ask for it.
        public static void Save()
        {
            Directory.CreateDirectory(EngineHost.DataPath);
            File.WriteAllText(FilePath, JsonSerializer.Serialize(Data));
        }

        static void Set(string key, string type, string value)
        {
            Data[key] = new[] { type, value };
            Save();
        }

        static string Get(string key, string type)
        {
            string[] v;
            return Data.TryGetValue(key, out v) && v[0] == type ? v[1] : null;
        }

        public static void SetInt(string key, int value) { Set(key, "int", value.ToString(CultureInfo.InvariantCulture)); }
        public static void SetFloat(string key, float value) { Set(key, "float", value.ToString("R", CultureInfo.InvariantCulture)); }
        public static void SetString(string key, string value) { Set(key, "string", value); }
        public static int GetInt(string key, int defaultValue = 0) { string v = Get(key, "int"); return v == null ? defaultValue : int.Parse(v, CultureInfo.InvariantCulture); }
        public static float GetFloat(string key, float defaultValue = 0f) { string v = Get(key, "float"); return v == null ? defaultValue : float.Parse(v, CultureInfo.InvariantCulture); }
        public static string GetString(string key, string defaultValue = "") { return Get(key, "string") ?? defaultValue; }
        public static bool HasKey(string key) { return Data.ContainsKey(key); }

        public static void DeleteKey(string key)
        {
            Data.Remove(key);
            Save();
        }

        public static void DeleteAll()
        {
            Data.Clear();
            Save();
        }
    }

    public static class Debug
    {
        public static void Log(object message) { Write("", message); }
        public static void LogWarning(object message) { Write("Warning: ", message); }
        public static void LogError(object message) { Write("Error: ", message); }

        public static void LogException(Exception exception)
        {
            string at = "";
            foreach (string frame in (exception.StackTrace ?? "").Split('\n'))
                if (!(at = frame.Trim()).StartsWith("at System.")) break;
            Write("Exception: ", exception.GetType().Name + ": " + exception.Message + (at.Length > 0 ? " " + at : ""));
        }

        static void Write(string prefix, object message)
        {
            // Line breaks are removed so each message takes one line, unlike Unity's console,
            // which keeps multi-line messages.
            Console.Out.WriteLine(prefix + (message == null ? "Null" : message.ToString()).Replace("\r", "").Replace('\n', ' '));
        }
    }

    public static class Application
    {
        public static bool isPlaying { get { return true; } }
        /// <summary>
        /// Always Chinese here, unlike Unity, which reports the device's language.
        /// </summary>
        public static SystemLanguage systemLanguage { get { return SystemLanguage.Chinese; } }
    }

    public static class SystemInfo
    {
        // A GUID kept in the data folder, so the device stays the same for that folder.
        public static string deviceUniqueIdentifier
        {
            get
            {
                string file = Path.Combine(EngineHost.DataPath, "device_id");
                if (!File.Exists(file))
                {
                    Directory.CreateDirectory(EngineHost.DataPath);
                    File.WriteAllText(file, Guid.NewGuid().ToString("N"));
                }
                return File.ReadAllText(file).Trim();
            }
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        internal Type m_Type0, m_Type1;
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
        public RequireComponent(Type requiredComponent, Type requiredComponent2) { m_Type0 = requiredComponent; m_Type1 = requiredComponent2; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class DisallowMultipleComponent : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExecuteInEditMode : Attribute
    {
    }
}
