// Stand-in for the engine's runtime services: time, input, application, PlayerPrefs (kept in one file),
// resources, debug log, screen and immediate-mode GUI, and the Android Java bridge.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get { return Engine.deltaTime; } }
        public static float time { get { return (float)Engine.time; } }
        public static float timeScale = 1f;
    }

    public enum KeyCode
    {
        R = 114,
        Escape = 27
    }

    public struct Touch
    {
        public Vector2 position;
    }

    // The desktop player: a mouse and a keyboard, no touches.
    public static class Input
    {
        public static Vector3 mousePosition { get { return Engine.pointer; } }
        public static int touchCount { get { return 0; } }

        public static Touch GetTouch(int index) { throw new ArgumentException("Index out of bounds."); }

        public static bool GetMouseButton(int button) { return button == 0 && Engine.pointerDown; }

        public static bool GetMouseButtonDown(int button) { return button == 0 && Engine.pointerDown; }

        public static bool GetKeyDown(KeyCode key) { return Engine.keysDown.Contains(key); }
    }

    public enum RuntimePlatform
    {
        OSXEditor = 0,
        WindowsPlayer = 2,
        WindowsEditor = 7,
        IPhonePlayer = 8,
        Android = 11
    }

    public static class Application
    {
        public static RuntimePlatform platform { get { return RuntimePlatform.WindowsPlayer; } }
        public static bool isEditor { get { return false; } }
        // The integrity check is not available on this player, and never vouches for the build.
        public static bool genuineCheckAvailable { get { return false; } }
        public static bool genuine { get { return false; } }

        public static void OpenURL(string url) { Debug.Log("Application.OpenURL: " + url); }

        public static void Quit()
        {
            Debug.Log("Application.Quit");
            PlayerLoop.Quit();
        }
    }

    // Values live in memory and go to the file the host names on Save().
    public static class PlayerPrefs
    {
        static Dictionary<string, string[]> _values = new Dictionary<string, string[]>();
        static string _path;

        internal static void Open(string path)
        {
            _path = path;
            _values = File.Exists(path)
                ? JsonSerializer.Deserialize<Dictionary<string, string[]>>(File.ReadAllText(path))
                : new Dictionary<string, string[]>();
        }

        internal static string Path { get { return _path; } }

        public static bool HasKey(string key) { return _values.ContainsKey(key); }

        public static int GetInt(string key, int defaultValue = 0)
        {
            string[] v;
            return _values.TryGetValue(key, out v) && v[0] == "int" ? int.Parse(v[1]) : defaultValue;
        }

        public static void SetInt(string key, int value) { _values[key] = new[] { "int", value.ToString() }; }

        public static string GetString(string key, string defaultValue = "")
        {
            string[] v;
            return _values.TryGetValue(key, out v) && v[0] == "string" ? v[1] : defaultValue;
        }

        public static void SetString(string key, string value) { _values[key] = new[] { "string", value }; }

        public static void DeleteAll() { _values.Clear(); }

        public static void Save()
        {
            if (_path != null) File.WriteAllText(_path, JsonSerializer.Serialize(_values));
        }
    }

    public static class Resources
    {
        // The game ships no art here: every asset is a blank placeholder texture.
        public static Object Load(string path)
        {
            Texture placeholder = new Texture();
            placeholder.name = path;
            return placeholder;
        }
    }

    public static class Debug
    {
        public static void Log(object message) { Engine.Log(Convert.ToString(message)); }

        public static void LogWarning(object message) { Engine.Log("Warning: " + message); }
    }

    public static class Screen
    {
        public static int width { get { return 1280; } }
        public static int height { get { return 720; } }
    }

    public enum TextAnchor
    {
        MiddleCenter = 4
    }

    public class GUIStyle
    {
        public TextAnchor alignment;
    }

    public class GUISkin
    {
        readonly Dictionary<string, GUIStyle> _styles = new Dictionary<string, GUIStyle>();

        public GUIStyle GetStyle(string styleName)
        {
            GUIStyle style;
            if (!_styles.TryGetValue(styleName, out style)) _styles[styleName] = style = new GUIStyle();
            return style;
        }
    }

    // Keeps what was drawn this frame, so the host can print it.
    public static class GUI
    {
        public static GUISkin skin = new GUISkin();

        public static void Label(Rect position, string text, GUIStyle style) { Engine.guiLabels.Add(text); }
    }

    // The Android Java bridge: there is no Java side on this player, and the game only reaches it on Android.
    public class AndroidJavaObject : IDisposable
    {
        public void Call(string methodName, params object[] args) { }

        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) { }

        public T CallStatic<T>(string methodName, params object[] args) { return default(T); }
    }
}
