// A plain stand-in for the Unity engine's services (not Unity's code): time, application and scene
// loading, saved settings, logging, resources, sprites, audio, animator, camera and the Android
// bridge. Nothing is drawn or played; audio and Android calls are printed.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        /// <summary>
        /// A constant here; in Unity fixedDeltaTime is a settable property with this default.
        /// </summary>
        public const float fixedDeltaTime = 0.02f;
        internal static bool inFixedUpdate;
        internal static float frameTime;
        public static float timeScale = 1;
        /// <summary>Scaled seconds since the host started.</summary>
        public static float time { get; internal set; }
        public static float unscaledDeltaTime => frameTime;
        /// <summary>Scaled frame time; the fixed step while FixedUpdate runs.</summary>
        public static float deltaTime => inFixedUpdate ? fixedDeltaTime : frameTime * timeScale;
    }

    public enum RuntimePlatform
    {
        LinuxPlayer,
        Android
    }

    public static class Application
    {
        public static RuntimePlatform platform { get; internal set; } = RuntimePlatform.LinuxPlayer;
        public static int loadedLevel { get; internal set; }
        /// <summary>Loads the scene after the current frame.</summary>
        public static void LoadLevel(int index) => Host.RequestLoad(s => s.index == index, index.ToString());
        public static void LoadLevel(string name) => Host.RequestLoad(s => s.name == name, name);
        public static void Quit()
        {
            // Only sets Host.quit and logs, where Unity's Quit closes the player.
            Host.quit = true;
            Debug.Log("[application] quit");
        }
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Values exist only in this dictionary for the run and only ints are kept, whereas Unity's
        /// PlayerPrefs is saved between runs and also holds floats and strings.
        /// </summary>
        internal static readonly Dictionary<string, int> ints = new Dictionary<string, int>();
        public static int GetInt(string key, int defaultValue = 0) => ints.TryGetValue(key, out int v) ? v : defaultValue;
        public static void SetInt(string key, int value) => ints[key] = value;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Resources
    {
        /// <summary>Every PNG in Resources/path beside the program, sorted by name.</summary>
        public static T[] LoadAll<T>(string path) where T : Object
        {
            string dir = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            if (!Directory.Exists(dir))
                return new T[0];
            return Directory.GetFiles(dir, "*.png").OrderBy(f => f, StringComparer.Ordinal).Select(f =>
            {
                byte[] png = File.ReadAllBytes(f);
                var texture = new Texture2D(BigEndian(png, 16), BigEndian(png, 20)) { name = Path.GetFileNameWithoutExtension(f) };
                Object asset = typeof(T) == typeof(Sprite)
                    ? Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f))
                    : texture;
                return (T)asset;
            }).ToArray();
        }

        static int BigEndian(byte[] b, int at) => b[at] << 24 | b[at + 1] << 16 | b[at + 2] << 8 | b[at + 3];
    }

    public class Texture2D : Object
    {
        public int width { get; }
        public int height { get; }
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect textureRect { get; private set; }
        /// <summary>
        /// The pivot argument is dropped, unlike Unity's Sprite.Create, which keeps it on the
        /// sprite.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) =>
            new Sprite { texture = texture, textureRect = rect, name = texture.name };
    }

    public class Renderer : Component
    {
        public bool enabled = true;
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class AudioClip : Object
    {
        public AudioClip(string name) { this.name = name; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public bool playOnAwake = true;
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
            Debug.Log($"[audio] play {clip}{(loop ? " (loop)" : "")}");
        }

        public void Stop()
        {
            isPlaying = false;
            Debug.Log($"[audio] stop {clip}");
        }

        public static void PlayClipAtPoint(AudioClip clip, Vector3 position) => Debug.Log($"[audio] play {clip} at {position}");
    }

    public struct AnimatorStateInfo { }

    public class Animator : Behaviour
    {
        /// <summary>The last trigger set.</summary>
        public string trigger { get; private set; }
        public void SetTrigger(string name) => trigger = name;
        /// <summary>
        /// Always an empty default whatever the layer, where Unity reports that layer's current
        /// state.
        /// </summary>
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => default;
    }

    public class Camera : Behaviour
    {
        /// <summary>
        /// Fixed values: Unity's orthographicSize starts at 5, and its pixelWidth and pixelHeight
        /// follow the screen and can't be set.
        /// </summary>
        public float orthographicSize = 3.2f;
        public int pixelWidth = 1136, pixelHeight = 640;

        /// <summary>The camera of the object tagged "MainCamera".</summary>
        public static Camera main => GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>();

        /// <summary>
        /// Assumes an orthographic, unrotated camera, unlike Unity: 640 / 6.4 gives 100 pixels per
        /// unit, so a point one unit right of the camera maps to x 568 + 100 = 668.
        /// </summary>
        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            float scale = pixelHeight / (2 * orthographicSize);
            Vector3 c = transform.position;
            return new Vector3((p.x - c.x) * scale + pixelWidth / 2f, (p.y - c.y) * scale + pixelHeight / 2f, p.z - c.z);
        }
    }

    public class AndroidJavaObject
    {
        /// <summary>Calls a method of the Java object: here it is printed and kept in Host.androidCalls.</summary>
        public void Call(string methodName, params object[] args)
        {
            string call = $"{methodName}({string.Join(", ", args)})";
            Host.androidCalls.Add(call);
            Debug.Log("[android] " + call);
        }
    }

    /// <summary>Only UnityPlayer.currentActivity: a stand-in for the game's Android activity.</summary>
    public class AndroidJavaClass : AndroidJavaObject
    {
        readonly string className;
        public AndroidJavaClass(string className) { this.className = className; }

        public T GetStatic<T>(string fieldName) where T : AndroidJavaObject
        {
            if (className != "com.unity3d.player.UnityPlayer" || fieldName != "currentActivity")
                throw new InvalidOperationException($"no Java field {className}.{fieldName}");
            return (T)Host.activity;
        }
    }
}
