// Stand-in for the engine's device side (UnityEngine): input fed by the host, the screen, a camera looking
// straight down, PlayerPrefs in a file, and vibration, URLs and logs printed.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    /// <summary>Keys the game reads.</summary>
    public enum KeyCode
    {
        None,
        Escape
    }

    /// <summary>Mouse and keys, as fed by the host for one frame.</summary>
    public static class Input
    {
        internal static bool down, up;
        internal static KeyCode key;

        public static Vector3 mousePosition { get; internal set; }

        public static bool GetMouseButtonDown(int button) => button == 0 && down;

        public static bool GetMouseButtonUp(int button) => button == 0 && up;

        public static bool GetKeyDown(KeyCode code) => code == key;
    }

    /// <summary>The screen's size in pixels.</summary>
    public static class Screen
    {
        public static int width { get; set; } = 1080;

        public static int height { get; set; } = 1920;
    }

    /// <summary>An orthographic camera looking straight down: screen right is world x, screen up is world z.</summary>
    public class Camera : Behaviour
    {
        public float nearClipPlane = 0.3f;
        public float orthographicSize = 5f;

        public static Camera main => Object.FindObjectOfType<Camera>();

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            float unit = 2f * orthographicSize / Screen.height;
            Vector3 at = transform.position;
            return new Vector3(at.x + (p.x - Screen.width / 2f) * unit, at.y - p.z, at.z + (p.y - Screen.height / 2f) * unit);
        }
    }

    /// <summary>Settings kept in a file, read at first use and written by Save.</summary>
    public static class PlayerPrefs
    {
        private static string _path = "playerprefs.txt";
        private static Dictionary<string, int> _values;

        public static string path
        {
            get => _path;
            set
            {
                _path = value;
                _values = null;
            }
        }

        private static Dictionary<string, int> Values => _values ??= File.Exists(_path)
            ? File.ReadAllLines(_path).Select(l => l.Split('\t')).ToDictionary(p => p[0], p => int.Parse(p[1]))
            : new Dictionary<string, int>();

        public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out int v) ? v : defaultValue;

        public static void SetInt(string key, int value) => Values[key] = value;

        public static void Save() => File.WriteAllLines(_path, Values.Select(p => p.Key + "\t" + p.Value));
    }

    /// <summary>The phone's vibration, printed.</summary>
    public static class Handheld
    {
        public static void Vibrate() => Console.WriteLine("Handheld: vibrate");
    }

    /// <summary>The app's host, which opens URLs; printed.</summary>
    public static class Application
    {
        public static void OpenURL(string url) => Console.WriteLine("Application: open " + url);
    }

    /// <summary>The log, printed.</summary>
    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);

        public static void LogWarning(object message) => Console.WriteLine("warning: " + message);
    }
}
