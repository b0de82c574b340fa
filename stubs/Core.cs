// Stand-in for the Unity engine (UnityEngine), written from the calls of the scripts in src/; not
// Unity's code. Values, time, input, screen, camera, files and the static services.
using System;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z = 0) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero => new Vector3(0, 0, 0);
        public float sqrMagnitude => x * x + y * y + z * z;
        public float magnitude => (float)Math.Sqrt(sqrMagnitude);

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 v, float d) => new Vector3(v.x * d, v.y * d, v.z * d);
        public static Vector3 operator *(float d, Vector3 v) => v * d;
        public static Vector3 operator /(Vector3 v, float d) => new Vector3(v.x / d, v.y / d, v.z / d);
    }

    public struct Quaternion
    {
        public float x, y, z, w;
        public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color white => new Color(1, 1, 1, 1);
    }

    public struct Bounds
    {
        public Vector3 center, extents;
        public Vector3 max => center + extents;
    }

    public static class Mathf
    {
        public static float Sin(float f) => (float)Math.Sin(f);
        public static int Max(int a, int b) => Math.Max(a, b);
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();
        /// <summary>
        /// NextDouble is below 1, so this never returns max. Unity's float Range includes both
        /// ends.
        /// </summary>
        public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    /// <summary>A frame is 1/60 s of game time, scaled by timeScale.</summary>
    public static class Time
    {
        public static float timeScale = 1;
        public static float deltaTime => timeScale / 60;
        internal static float time;
    }

    public enum ScreenOrientation { Portrait }

    public static class Screen
    {
        public static ScreenOrientation orientation;
        /// <summary>
        /// Fixed at 720x1280. Unity reports the actual screen size.
        /// </summary>
        public static int width = 720, height = 1280;
    }

    public enum TouchPhase { Moved }

    public struct Touch
    {
        public TouchPhase phase;
    }

    /// <summary>The host sets the input of the coming frame; presses and releases last one frame.</summary>
    public static class Input
    {
        public static Vector3 mousePosition;
        public static bool buttonDown, buttonUp;
        public static Touch[] touches = new Touch[0];
        /// <summary>
        /// Only button 0 can be pressed here; other buttons always give false, unlike Unity.
        /// </summary>
        public static bool GetMouseButtonDown(int button) => button == 0 && buttonDown;
        public static bool GetMouseButtonUp(int button) => button == 0 && buttonUp;
        public static int touchCount => touches.Length;
        public static Touch GetTouch(int index) => touches[index];
    }

    /// <summary>An orthographic camera looking along z.</summary>
    public class Camera : Behaviour
    {
        public float orthographicSize = 5;

        /// <summary>
        /// Takes any enabled camera on an active object. Unity takes the one tagged MainCamera.
        /// </summary>
        public static Camera main => GameObject.all.Where(g => g.activeInHierarchy).Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);

        internal float halfWidth => orthographicSize * Screen.width / Screen.height;

        public Vector3 ViewportToWorldPoint(Vector3 point) =>
            transform.position + new Vector3((2 * point.x - 1) * halfWidth, (2 * point.y - 1) * orthographicSize, point.z);

        public Vector3 ScreenToWorldPoint(Vector3 point) =>
            ViewportToWorldPoint(new Vector3(point.x / Screen.width, point.y / Screen.height, point.z));
    }

    public static class Application
    {
        static string dataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "game");

        public static string persistentDataPath
        {
            get => Directory.CreateDirectory(dataPath).FullName;
            // Unity's property has no setter and does not create the folder.
            set => dataPath = value;
        }

        public static event Action quitting;

        /// <summary>
        /// The process keeps running after the quit messages, unlike a built Unity player.
        /// </summary>
        public static void Quit()
        {
            foreach (GameObject g in GameObject.all.ToList()) g.SendMessage("OnApplicationQuit", null);
            quitting?.Invoke();
        }
    }

    public class TextAsset : Object
    {
        public string text;
    }

    /// <summary>Reads Resources/&lt;path&gt;.json or .txt beside the program.</summary>
    public static class Resources
    {
        /// <summary>
        /// Only text files load, as a TextAsset. Any other T gives null, while Unity loads any
        /// asset type.
        /// </summary>
        public static T Load<T>(string path) where T : Object
        {
            foreach (string extension in new[] { ".json", ".txt" })
            {
                string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + extension);
                if (File.Exists(file)) return new TextAsset { name = path, text = File.ReadAllText(file) } as T;
            }
            return null;
        }
    }

    /// <summary>Public fields to and from JSON, through System.Text.Json.</summary>
    public static class JsonUtility
    {
        static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };

        public static string ToJson(object obj) => JsonSerializer.Serialize(obj, obj.GetType(), options);

        public static T FromJson<T>(string json)
        {
            try
            {
                return JsonSerializer.Deserialize<T>(json, options);
            }
            catch (JsonException e)
            {
                throw new ArgumentException(e.Message, e);
            }
        }
    }
}
