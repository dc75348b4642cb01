// Stand-in for Unity's Time, Debug, Application, PlayerPrefs (kept in a JSON file), Resources, Input and SceneManager.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>
    /// Imitates Unity's runtime statics. Advance moves Time on by one frame, scaling deltaTime by
    /// timeScale. Log calls print to the console and raise Application.logMessageReceived.
    /// PlayerPrefs lives in a JSON file that is reread when persistentDataPath changes. Scene calls
    /// go to Engine.
    /// </summary>
    public static class Time
    {
        static float _deltaTime;
        internal static bool _inFixed;
        public static float time { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float deltaTime => _inFixed ? fixedDeltaTime : _deltaTime;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float timeScale { get; set; } = 1f;
        public static int frameCount { get; private set; }

        internal static void Advance(float dt)
        {
            frameCount++;
            unscaledDeltaTime = dt;
            unscaledTime += dt;
            _deltaTime = dt * timeScale;
            time += _deltaTime;
        }
    }

    public enum LogType { Error, Assert, Warning, Log, Exception }

    public static class Debug
    {
        static void Write(object message, LogType type)
        {
            var text = message?.ToString() ?? "Null";
            Console.WriteLine(type == LogType.Log ? text : $"[{type}] {text}");
            Application.Raise(text, type);
        }
        public static void Log(object message) => Write(message, LogType.Log);
        public static void LogWarning(object message) => Write(message, LogType.Warning);
        public static void LogError(object message) => Write(message, LogType.Error);
        /// <summary>
        /// Both draw calls do nothing here, while Unity draws the line in the Scene view.
        /// </summary>
        public static void DrawRay(Vector3 start, Vector3 dir, Color color = default, float duration = 0) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color = default, float duration = 0) { }
    }

    public enum RuntimePlatform { OSXEditor, OSXPlayer, WindowsPlayer, WindowsEditor, IPhonePlayer, Android, LinuxPlayer, LinuxEditor }

    public enum SystemLanguage
    {
        Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian, Faroese,
        Finnish, French, German, Greek, Hebrew, Hungarian, Icelandic, Indonesian, Italian, Japanese, Korean, Latvian, Lithuanian,
        Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai, Turkish,
        Ukrainian, Vietnamese, Unknown
    }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        public static event LogCallback logMessageReceived;
        public static event Action quitting;
        internal static void Raise(string text, LogType type) => logMessageReceived?.Invoke(text, "", type);

        public static RuntimePlatform platform { get; internal set; } = RuntimePlatform.LinuxPlayer;

        /// <summary>The language of the machine's culture (LANG), Unknown for the invariant one.</summary>
        public static SystemLanguage systemLanguage
        {
            get
            {
                var culture = CultureInfo.CurrentUICulture;
                while (!culture.IsNeutralCulture && !Equals(culture.Parent, CultureInfo.InvariantCulture) && !Equals(culture, CultureInfo.InvariantCulture)) culture = culture.Parent;
                return Enum.TryParse<SystemLanguage>(culture.EnglishName, out var lang) ? lang : SystemLanguage.Unknown;
            }
        }

        public static string persistentDataPath { get; internal set; } =
            Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "unity-standin");

        public static void Quit()
        {
            // Quitting only logs and raises quitting, so the program keeps running, unlike a Unity
            // player, which shuts down.
            Debug.Log("Application.Quit()");
            quitting?.Invoke();
        }

        public static void OpenURL(string url) => Debug.Log("Application.OpenURL: " + url);
    }

    /// <summary>Kept in PlayerPrefs.json under Application.persistentDataPath, written on every change.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, JsonElement> _values;
        static string _loadedFrom;
        static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

        static Dictionary<string, JsonElement> Values
        {
            get
            {
                if (_values == null || _loadedFrom != FilePath)
                {
                    _loadedFrom = FilePath;
                    _values = File.Exists(FilePath)
                        ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(FilePath))
                        : new Dictionary<string, JsonElement>();
                }
                return _values;
            }
        }

        static void Set(string key, object value)
        {
            Values[key] = JsonSerializer.SerializeToElement(value);
            // Every set rewrites the whole file at once, unlike Unity, which writes on Save or at
            // quit.
            Save();
        }

        public static void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
            File.WriteAllText(FilePath, JsonSerializer.Serialize(Values));
        }

        public static bool HasKey(string key) => Values.ContainsKey(key);
        public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out var v) && v.ValueKind == JsonValueKind.Number ? (int)v.GetDouble() : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0) => Values.TryGetValue(key, out var v) && v.ValueKind == JsonValueKind.Number ? (float)v.GetDouble() : defaultValue;
        public static void SetInt(string key, int value) => Set(key, value);
        public static void SetFloat(string key, float value) => Set(key, value);
    }

    public class TextAsset : Object
    {
        public TextAsset(string text) { this.text = text; }
        public string text { get; }
    }

    /// <summary>Loads text assets from the Resources folder beside the program.</summary>
    public static class Resources
    {
        public static T Load<T>(string path) where T : Object
        {
            foreach (var ext in new[] { ".json", ".txt", ".bytes" })
            {
                var file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ext);
                // Only files with these three extensions load, and only as TextAsset; any other T
                // gets null, where Unity would load that kind of asset.
                if (File.Exists(file) && typeof(T).IsAssignableFrom(typeof(TextAsset)))
                    return (T)(Object)new TextAsset(File.ReadAllText(file)) ;
            }
            return null;
        }
    }

    /// <summary>Axes are set by the host from the player's typed input.</summary>
    public static class Input
    {
        static readonly Dictionary<string, float> _axes = new Dictionary<string, float>();
        /// <summary>
        /// An axis never set reads 0 here, unlike Unity, which throws for an axis missing from its
        /// input settings.
        /// </summary>
        public static float GetAxis(string axisName) => _axes.TryGetValue(axisName, out var v) ? v : 0f;
        public static void SetAxis(string axisName, float value) => _axes[axisName] = Mathf.Clamp(value, -1, 1);
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public Scene(string name, int buildIndex) { this.name = name; this.buildIndex = buildIndex; }
        public string name { get; }
        public int buildIndex { get; }
    }

    /// <summary>A load asked for inside a frame happens when that frame ends.</summary>
    public static class SceneManager
    {
        public static void LoadScene(int sceneBuildIndex) => Engine.LoadScene(sceneBuildIndex);
        public static void LoadScene(string sceneName) => Engine.LoadScene(sceneName);
        public static Scene GetActiveScene() => Engine.ActiveScene;
    }
}
