// Stand-in for the game engine's runtime services: time, input, application, screen, log, saved preferences, resources and coroutine waits.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; private set; }

        public static float time { get; private set; }

        public static int frameCount { get; private set; }

        public static float timeScale { get; set; } = 1;

        public static float realtimeSinceStartup { get; private set; }

        public static float maximumDeltaTime { get; set; } = 1f / 3f;

        internal static void Advance()
        {
            frameCount++;
            deltaTime = Engine.Step * timeScale;
            time += deltaTime;
            realtimeSinceStartup += Engine.Step;
        }

        internal static void Reset()
        {
            deltaTime = 0;
            time = 0;
            frameCount = 0;
            timeScale = 1;
        }
    }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> Keys = new HashSet<KeyCode>();
        internal static readonly List<Touch> Touches = new List<Touch>();
        internal static bool MouseDown;
        internal static bool MouseUp;

        public static Vector3 mousePosition { get; internal set; }

        public static int touchCount
        {
            get { return Touches.Count; }
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return Keys.Contains(key);
        }

        public static bool GetMouseButtonDown(int button)
        {
            return button == 0 && MouseDown;
        }

        public static bool GetMouseButtonUp(int button)
        {
            return button == 0 && MouseUp;
        }

        public static Touch GetTouch(int index)
        {
            return Touches[index];
        }

        internal static void Clear()
        {
            Keys.Clear();
            Touches.Clear();
            MouseDown = false;
            MouseUp = false;
        }
    }

    public struct Touch
    {
        public int fingerId;
        public Vector2 position;
        public Vector2 deltaPosition;
        public float deltaTime;
        public TouchPhase phase;
    }

    public enum TouchPhase
    {
        Began,
        Moved,
        Stationary,
        Ended,
        Canceled
    }

    public enum KeyCode
    {
        None,
        Escape,
        LeftArrow,
        RightArrow,
        UpArrow,
        DownArrow
    }

    public enum RuntimePlatform
    {
        LinuxPlayer,
        WindowsPlayer,
        Android
    }

    public enum SystemLanguage
    {
        English,
        Polish
    }

    public static class Application
    {
        public static RuntimePlatform platform
        {
            // This is always LinuxPlayer, and the language below is always English, whatever the
            // machine, unlike Unity, which reports the real platform and system language.
            get { return RuntimePlatform.LinuxPlayer; }
        }

        public static bool isEditor
        {
            get { return false; }
        }

        public static SystemLanguage systemLanguage
        {
            get { return SystemLanguage.English; }
        }

        public static bool isLoadingLevel
        {
            get { return Engine.IsLoading; }
        }

        public static void LoadLevel(int index)
        {
            Engine.RequestLoad(index);
        }

        public static void OpenURL(string url)
        {
            // Only logs the address, unlike Unity, which opens it in the system's browser.
            Debug.Log("[Application] OpenURL " + url);
        }

        public static void Quit()
        {
            Debug.Log("[Application] Quit");
            Engine.QuitRequested = true;
        }
    }

    public static class Screen
    {
        // Set by the host.
        public static int width { get; set; } = 720;

        public static int height { get; set; } = 1280;

        public static int sleepTimeout { get; set; }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogWarning(object message)
        {
            Console.WriteLine("Warning: " + message);
        }

        public static void LogException(Exception exception)
        {
            Console.WriteLine("Exception: " + exception);
        }
    }

    /// <summary>
    /// Saved preferences, kept in one text file (a line a key) that is written on each change; with no
    /// file set they live in memory only.
    /// </summary>
    public static class PlayerPrefs
    {
        private static readonly Dictionary<string, string> _values = new Dictionary<string, string>();
        private static string _path;

        // Set by the host: opens the file and reads back what it holds.
        public static void Open(string path)
        {
            _path = path;
            _values.Clear();
            if (path == null || !File.Exists(path))
            {
                return;
            }
            foreach (var line in File.ReadAllLines(path))
            {
                var tab = line.IndexOf('\t');
                _values[line.Substring(0, tab)] = line.Substring(tab + 1);
            }
        }

        public static bool HasKey(string key)
        {
            return _values.ContainsKey(key);
        }

        public static int GetInt(string key)
        {
            // Ints are stored as text, so a key written with SetString that parses as a number
            // reads back here, where Unity, which keeps the types apart, gives 0.
            return _values.TryGetValue(key, out var value) && int.TryParse(value, out var number) ? number : 0;
        }

        public static void SetInt(string key, int value)
        {
            SetString(key, value.ToString());
        }

        public static string GetString(string key)
        {
            return _values.TryGetValue(key, out var value) ? value : string.Empty;
        }

        public static void SetString(string key, string value)
        {
            _values[key] = value;
            Save();
        }

        public static void Save()
        {
            if (_path != null)
            {
                File.WriteAllLines(_path, _values.Select(p => p.Key + "\t" + p.Value));
            }
        }
    }

    public class TextAsset : Object
    {
        public string text { get; internal set; }

        public override string ToString()
        {
            return text;
        }
    }

    public static class Resources
    {
        public static Object Load(string path, Type type)
        {
            if (type == typeof(TextAsset))
            {
                var file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".txt");
                return File.Exists(file) ? new TextAsset { name = path, text = File.ReadAllText(file) } : null;
            }
            return type == typeof(GameObject) ? Engine.Prefab(path) : null;
        }

        public static T Load<T>(string path) where T : Object
        {
            return Load(path, typeof(T)) as T;
        }
    }

    public class YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        public WaitForSeconds(float seconds)
        {
            Seconds = seconds;
        }

        internal float Seconds { get; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public class UnityException : Exception
    {
        public UnityException(string message) : base(message)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName)
        {
        }
    }
}
