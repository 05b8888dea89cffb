// A plain stand-in for the Unity engine: time, input, application, screen, logging, random numbers
// and PlayerPrefs (kept in a plain JSON file so values last between runs).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class Time
    {
        static double scaledTime;
        static double realTime;

        public static float timeScale = 1f;
        public static float time { get { return (float)scaledTime; } }
        internal static double timeAsDouble { get { return scaledTime; } }
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float realtimeSinceStartup { get { return (float)realTime; } }

        internal static void Advance(float delta)
        {
            unscaledDeltaTime = delta;
            deltaTime = delta * timeScale;
            scaledTime += deltaTime;
            realTime += delta;
        }

        internal static void Reset()
        {
            scaledTime = realTime = 0;
            deltaTime = unscaledDeltaTime = 0;
            timeScale = 1f;
        }
    }

    public enum KeyCode
    {
        None = 0, Escape = 27, D = 100, K = 107, L = 108, T = 116, UpArrow = 273, DownArrow = 274, Mouse0 = 323
    }

    public static class Input
    {
        public static bool GetKeyDown(KeyCode key) { return Host.keysDown.Contains(key); }

        public static bool GetMouseButtonDown(int button) { return Host.keysDown.Contains(KeyCode.Mouse0 + button); }
    }

    public enum SystemLanguage
    {
        Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English,
        Estonian, Faroese, Finnish, French, German, Greek, Hebrew, Hungarian, Icelandic, Indonesian,
        Italian, Japanese, Korean, Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian,
        SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, Unknown
    }

    public static class Application
    {
        public static bool isEditor { get { return false; } }
        public static bool isPlaying { get { return true; } }

        /// <summary>The machine's language, from its current culture.</summary>
        public static SystemLanguage systemLanguage
        {
            get
            {
                var english = CultureInfo.CurrentCulture.EnglishName;
                foreach (SystemLanguage language in Enum.GetValues(typeof(SystemLanguage)))
                {
                    if (english.StartsWith(language.ToString(), StringComparison.Ordinal)) return language;
                }
                return SystemLanguage.Unknown;
            }
        }

        public static void OpenURL(string url)
        {
            // Nothing is opened here; the address is only recorded and logged.
            Host.OpenedUrls.Add(url);
            Debug.Log("OpenURL: " + url);
        }

        /// <summary>
        /// The program does not exit here; only a flag is set.
        /// </summary>
        public static void Quit() { Host.QuitRequested = true; }
    }

    public static class Screen
    {
        /// <summary>
        /// These are fixed at 1920 by 1080 and are writable fields here. Unity reports the real
        /// screen size through read-only properties.
        /// </summary>
        public static int width = 1920;
        public static int height = 1080;
    }

    public static class Debug
    {
        static void Write(string level, object message)
        {
            // Messages go into a list instead of being printed to a console or log file as in
            // Unity. Only LogException also writes to standard error.
            Host.Logs.Add(level + message);
        }

        public static void Log(object message) { Write("", message); }

        public static void LogWarning(object message) { Write("Warning: ", message); }

        public static void LogError(object message) { Write("Error: ", message); }

        public static void LogException(Exception exception)
        {
            Write("Exception: ", exception);
            Console.Error.WriteLine(exception);
        }
    }

    public static class Random
    {
        static readonly System.Random generator = new System.Random();

        /// <summary>An integer from min up to, not including, max.</summary>
        public static int Range(int min, int max) { return max <= min ? min : generator.Next(min, max); }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, JsonElement> values;

        static Dictionary<string, JsonElement> Values
        {
            get
            {
                if (values == null) Reload();
                return values;
            }
        }

        internal static void Reload()
        {
            values = File.Exists(Host.PlayerPrefsPath)
                ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(Host.PlayerPrefsPath))
                : new Dictionary<string, JsonElement>();
        }

        static void Set(string key, object value)
        {
            // Every set or delete writes the whole file at once. Unity keeps changes in memory
            // until Save is called or the application quits.
            Values[key] = JsonSerializer.SerializeToElement(value);
            Save();
        }

        public static void Save() { File.WriteAllText(Host.PlayerPrefsPath, JsonSerializer.Serialize(Values)); }

        public static bool HasKey(string key) { return Values.ContainsKey(key); }

        public static void DeleteKey(string key)
        {
            Values.Remove(key);
            Save();
        }

        public static void DeleteAll()
        {
            Values.Clear();
            Save();
        }

        public static void SetInt(string key, int value) { Set(key, value); }

        public static void SetFloat(string key, float value) { Set(key, value); }

        public static void SetString(string key, string value) { Set(key, value); }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return Values.TryGetValue(key, out var v) && v.ValueKind == JsonValueKind.Number && v.TryGetInt32(out var i) ? i : defaultValue;
        }

        public static float GetFloat(string key, float defaultValue = 0f)
        {
            return Values.TryGetValue(key, out var v) && v.ValueKind == JsonValueKind.Number ? v.GetSingle() : defaultValue;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return Values.TryGetValue(key, out var v) && v.ValueKind == JsonValueKind.String ? v.GetString() : defaultValue;
        }
    }
}
