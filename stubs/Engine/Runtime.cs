// Stand-in for Unity's Time, Input, Debug, Application, PlayerPrefs and SceneManager: the engine
// cannot be had here. One frame is 0.02 s; the log goes to the console.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class Time
    {
        public static float timeScale { get; set; } = 1;
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float fixedDeltaTime { get; set; } = World.FrameTime;
        public static float time { get; internal set; }
        public static float unscaledTime { get; internal set; }
        public static int frameCount { get; internal set; }
    }

    public enum KeyCode { None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32 }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();

        public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
    }

    public enum LogType { Error, Assert, Warning, Log, Exception }

    public static class Debug
    {
        /// <summary>
        /// Always false in this stub, whereas Unity gives true in the editor and in development
        /// builds.
        /// </summary>
        public static bool isDebugBuild { get { return false; } }

        public static void Log(object message) { Write(message, LogType.Log); }
        public static void LogError(object message) { Write(message, LogType.Error); }
        public static void LogException(Exception exception) { Write(exception, LogType.Exception); }

        /// <summary>
        /// Draws nothing in this stub, whereas Unity draws the ray as a line in the Scene view for
        /// the given duration.
        /// </summary>
        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration = 0f) { }

        static void Write(object message, LogType type)
        {
            string text = message == null ? "Null" : message.ToString();
            Console.WriteLine(type == LogType.Log ? text : type + ": " + text);
            Application.Raise(text, type);
        }
    }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        public static event LogCallback logMessageReceived;

        public static string bundleIdentifier { get; set; } = "";
        public static string persistentDataPath { get; internal set; } = DefaultDataPath;
        public static int loadedLevel { get; internal set; } = -1;

        internal static string DefaultDataPath
        {
            get { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "ConstructionVehicles"); }
        }

        internal static void Raise(string text, LogType type)
        {
            logMessageReceived?.Invoke(text, Environment.StackTrace, type);
        }

        /// <summary>No browser here: the address is logged.</summary>
        public static void OpenURL(string url) { Debug.Log("OpenURL: " + url); }

        public static void LoadLevel(int index) { World.RequestScene(index); }
    }

    /// <summary>Kept in memory; Save writes them to one file in Application.persistentDataPath.</summary>
    public static class PlayerPrefs
    {
        class Store
        {
            public Dictionary<string, int> Ints { get; set; } = new Dictionary<string, int>();
            public Dictionary<string, string> Strings { get; set; } = new Dictionary<string, string>();
        }

        static Store store;

        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

        static Store Prefs
        {
            get
            {
                if (store == null)
                {
                    store = File.Exists(FilePath) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(FilePath)) : new Store();
                }
                return store;
            }
        }

        internal static void Reload() { store = null; }

        public static bool HasKey(string key) { return Prefs.Ints.ContainsKey(key) || Prefs.Strings.ContainsKey(key); }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return Prefs.Ints.TryGetValue(key, out int v) ? v : defaultValue;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return Prefs.Strings.TryGetValue(key, out string v) ? v : defaultValue;
        }

        public static void SetInt(string key, int value) { Prefs.Strings.Remove(key); Prefs.Ints[key] = value; }

        public static void SetString(string key, string value) { Prefs.Ints.Remove(key); Prefs.Strings[key] = value; }

        public static void DeleteAll()
        {
            Prefs.Ints.Clear();
            Prefs.Strings.Clear();
        }

        /// <summary>
        /// Only this call writes the store to disk in this stub. Unity also writes PlayerPrefs when
        /// the application quits, so values set here without a Save are gone once the process ends.
        /// </summary>
        public static void Save()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(FilePath, JsonSerializer.Serialize(Prefs));
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(string sceneName)
        {
            int index = World.SceneIndex(sceneName);
            if (index < 0) Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings");
            else World.RequestScene(index);
        }
    }
}
