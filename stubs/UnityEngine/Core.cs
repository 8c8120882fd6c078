// Stand-in for UnityEngine's static services and value types: PlayerPrefs, Input, Time, Application,
// Screen, Debug, Random, Vector2, Vector3, Color, Color32, AndroidJavaClass and the inspector attributes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>Kept in memory, written as plain text to the launch's file on Save and on quit.</summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        static string file;

        public static bool HasKey(string key) => values.ContainsKey(key);
        public static int GetInt(string key) => values.TryGetValue(key, out object value) && value is int number ? number : 0;
        public static void SetInt(string key, int value) => values[key] = value;
        public static string GetString(string key) => values.TryGetValue(key, out object value) && value is string text ? text : "";
        public static void SetString(string key, string value) => values[key] = value;

        public static void Save()
        {
            // Writes one tab-separated line of type, key and value per entry to the launch's file,
            // or nothing when no file was given, while Unity stores PlayerPrefs in the platform's
            // own preference store.
            if (file != null) File.WriteAllLines(file, values.Select(pair => (pair.Value is int ? "int\t" : "string\t") + pair.Key + "\t" + pair.Value));
        }

        internal static void Load(string path)
        {
            file = path;
            values.Clear();
            if (path == null || !File.Exists(path)) return;
            foreach (string[] line in File.ReadAllLines(path).Select(line => line.Split('\t', 3)))
            {
                values[line[1]] = line[0] == "int" ? int.Parse(line[2]) : line[2];
            }
        }
    }

    public enum KeyCode { Escape }

    /// <summary>What the host pressed in this frame.</summary>
    public static class Input
    {
        internal static bool backKey, mouseDown, mouseUp;

        public static Vector3 mousePosition { get; internal set; }

        public static bool GetKeyDown(KeyCode key) => key == KeyCode.Escape && backKey;
        public static bool GetMouseButtonDown(int button) => button == 0 && mouseDown;
        public static bool GetMouseButtonUp(int button) => button == 0 && mouseUp;

        internal static void Clear() => backKey = mouseDown = mouseUp = false;
    }

    public static class Time
    {
        /// <summary>
        /// Every frame lasts exactly one sixtieth of a second here, unlike Unity, where deltaTime
        /// is the measured time since the last frame and varies.
        /// </summary>
        public static float deltaTime => 1f / Engine.FramesPerSecond;
        public static float realtimeSinceStartup => (float)Engine.time;
    }

    public enum RuntimePlatform { Android }

    public static class Application
    {
        public static int targetFrameRate { get; set; }
        public static RuntimePlatform platform => RuntimePlatform.Android;

        /// <summary>The game's version, as its build file (Assembly-CSharp) gives it.</summary>
        public static string version =>
            Assembly.Load("Assembly-CSharp").GetCustomAttribute<AssemblyInformationalVersionAttribute>().InformationalVersion;

        public static void OpenURL(string url) => Console.WriteLine("opens " + url);

        public static void Quit()
        {
            Console.WriteLine("the game closes");
            Engine.Quit();
        }
    }

    public enum ScreenOrientation { Portrait }

    public static class Screen
    {
        public static ScreenOrientation orientation { get; set; }
    }

    /// <summary>The developer's log, apart from what the player sees.</summary>
    public static class Debug
    {
        /// <summary>
        /// Writes to standard error, where Unity writes to its console and player log.
        /// </summary>
        public static void Log(object message) => Console.Error.WriteLine(message);
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();

        /// <summary>From min up to max, max excluded.</summary>
        public static int Range(int min, int max) => random.Next(min, max);
    }

    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public float magnitude => MathF.Sqrt(x * x + y * y);

        public static float Dot(Vector2 a, Vector2 b) => a.x * b.x + a.y * b.y;
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color Lerp(Color a, Color b, float t)
        {
            t = Math.Clamp(t, 0, 1);
            return new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t);
        }

        public override string ToString() => $"RGBA({r:F3}, {g:F3}, {b:F3}, {a:F3})";
    }

    public struct Color32
    {
        public byte r, g, b, a;

        public Color32(byte r, byte g, byte b, byte a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static implicit operator Color(Color32 c) => new Color(c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f);
    }

    /// <summary>A call into the phone's Java classes; this machine answers for the device.</summary>
    public class AndroidJavaClass
    {
        readonly string className;

        public AndroidJavaClass(string className) => this.className = className;

        /// <summary>
        /// Only android.os.SystemClock.elapsedRealtime is answered, with this machine's
        /// milliseconds since it started, and any other static call throws NotSupportedException,
        /// unlike Unity, which calls the named Java method.
        /// </summary>
        public T CallStatic<T>(string methodName) => className + "." + methodName == "android.os.SystemClock.elapsedRealtime"
            ? (T)(object)Environment.TickCount64
            : throw new NotSupportedException(className + "." + methodName);
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public class SpaceAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }
}
