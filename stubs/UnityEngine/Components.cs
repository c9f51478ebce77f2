// Stand-in for UnityEngine's services and built-in components (the Unity engine is not here):
// time, input set by the host, screen and camera, PlayerPrefs in a file, 2D circles and bodies, lines,
// sound, particles, GUI labels and opened addresses. Only what the game's scripts use.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static int frameCount { get; internal set; }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.Error.WriteLine(message); }
    }

    public static class Screen
    {
        public static int width { get; private set; } = 1080;
        public static int height { get; private set; } = 1920;
        /// <summary>
        /// This stub ignores the fullscreen argument and applies the size at once; Unity also
        /// switches the fullscreen mode.
        /// </summary>
        public static void SetResolution(int w, int h, bool fullscreen) { width = w; height = h; }
    }

    public static class Application
    {
        public static int targetFrameRate;
        /// <summary> The addresses the game opened, for the host to show. </summary>
        public static readonly List<string> OpenedURLs = new List<string>();
        /// <summary>
        /// This stub only records the address, unlike Unity, which opens it with the system's
        /// browser or handler.
        /// </summary>
        public static void OpenURL(string url) { OpenedURLs.Add(url); }
    }

    /// <summary> Input as the host sets it for the coming frame. </summary>
    public static class Input
    {
        static readonly List<Touch> touches = new List<Touch>();
        static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        static bool mouse;
        public static Vector3 mousePosition;

        public static int touchCount => touches.Count;
        public static Touch GetTouch(int index) => touches[index];
        /// <summary>
        /// Any button but 0 reads false in this stub, whereas Unity also reports the right and
        /// middle buttons.
        /// </summary>
        public static bool GetMouseButton(int button) => button == 0 && mouse;
        public static bool GetKeyDown(KeyCode key) => keys.Contains(key);

        public static void SetTouch(TouchPhase phase, Vector2 position)
        {
            touches.Clear();
            touches.Add(new Touch { phase = phase, position = position });
        }
        public static void SetMouse(bool down, Vector3 position) { mouse = down; mousePosition = position; }
        public static void PressKey(KeyCode key) { keys.Add(key); }

        internal static void EndFrame()
        {
            keys.Clear();
            if (touches.Count > 0 && touches[0].phase == TouchPhase.Ended) touches.Clear();
        }
    }

    /// <summary> Kept in a file (PlayerPrefs.path), so progress survives a restart. </summary>
    public static class PlayerPrefs
    {
        static string file = Environment.GetEnvironmentVariable("GAME_PREFS") ?? "game.prefs";
        static Dictionary<string, int> values;

        public static string path { get => file; set { file = value; values = null; } }

        static Dictionary<string, int> Values => values ??= File.Exists(file)
            ? File.ReadAllLines(file).Select(l => l.Split('=')).Where(p => p.Length == 2).ToDictionary(p => p[0], p => int.Parse(p[1]))
            : new Dictionary<string, int>();

        public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out int v) ? v : defaultValue;

        public static void SetInt(string key, int value)
        {
            Values[key] = value;
            File.WriteAllLines(file, Values.Select(p => p.Key + "=" + p.Value));
        }

        public static void DeleteAll()
        {
            values = new Dictionary<string, int>();
            if (File.Exists(file)) File.Delete(file);
        }
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5;
        public float aspect => (float)Screen.width / Screen.height;
        public static Camera main => Host.SceneObjects().Where(g => g.tag == "MainCamera" && g.activeInHierarchy).Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null);

        /// <summary>
        /// This stub ignores the camera's rotation and assumes an orthographic view; Unity's
        /// conversion uses the camera's full transform and projection.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 p) => transform.position + new Vector3((p.x / Screen.width * 2 - 1) * orthographicSize * aspect, (p.y / Screen.height * 2 - 1) * orthographicSize, p.z);

        public Vector3 WorldToScreenPoint(Vector3 w)
        {
            Vector3 d = w - transform.position;
            return new Vector3((d.x / (orthographicSize * aspect) + 1) / 2 * Screen.width, (d.y / orthographicSize + 1) / 2 * Screen.height, d.z);
        }
    }

    public class Canvas : Behaviour
    {
        public int sortingOrder;
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha = 1;
    }

    public class BoxCollider : Component
    {
        public bool enabled = true;
    }

    public class CircleCollider2D : Behaviour
    {
        public float radius = 0.5f;
        internal float WorldRadius => radius * Math.Max(Math.Abs(transform.lossyScale.x), Math.Abs(transform.lossyScale.y));
    }

    public class Rigidbody2D : Component
    {
    }

    public class Collision2D
    {
        public GameObject gameObject;
    }

    public class LineRenderer : Component
    {
        List<Vector3> positions = new List<Vector3> { Vector3.zero, Vector3.zero };
        public Color startColor = Color.white;
        public Color endColor = Color.white;
        public int sortingOrder;

        public int positionCount
        {
            get => positions.Count;
            set
            {
                while (positions.Count > Math.Max(value, 0)) positions.RemoveAt(positions.Count - 1);
                while (positions.Count < value) positions.Add(Vector3.zero);
            }
        }
        public void SetPosition(int index, Vector3 position) { positions[index] = position; }
        public Vector3 GetPosition(int index) => positions[index];
    }

    public class Texture2D : Object
    {
        public int width, height;
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }

    public class Sprite : Object
    {
        public Bounds bounds;
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit) =>
            new Sprite { name = texture.name, bounds = new Bounds { size = new Vector3(rect.width / pixelsPerUnit, rect.height / pixelsPerUnit, 0) } };
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public Bounds bounds => new Bounds { size = new Vector3(sprite.bounds.size.x * transform.lossyScale.x, sprite.bounds.size.y * transform.lossyScale.y, 0) };
    }

    public class Shader : Object
    {
        /// <summary>
        /// This stub returns a new shader for any name; Unity returns null when no shader by that
        /// name exists.
        /// </summary>
        public static Shader Find(string name) => new Shader { name = name };
    }

    public class Material : Object
    {
        public Material(Shader shader) { name = shader.name; }
    }

    public class AudioClip : Object
    {
        public float length { get; private set; }
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, length = (float)lengthSamples / frequency };
    }

    public class AudioSource : Behaviour
    {
        /// <summary> What was heard, for the host to show: a muted or silent source plays unheard. </summary>
        public static readonly List<string> Heard = new List<string>();
        public AudioClip clip;
        public bool mute;
        public float volume = 1;
        float playingUntil = -1;

        public bool isPlaying => Time.time < playingUntil;

        public void PlayOneShot(AudioClip clip)
        {
            playingUntil = Math.Max(playingUntil, Time.time + clip.length);
            if (!mute && volume > 0) Heard.Add(clip.name);
        }
    }

    public class Gradient
    {
        public GradientColorKey[] colorKeys = new GradientColorKey[0];
        public GradientAlphaKey[] alphaKeys = new GradientAlphaKey[0];
        public void SetKeys(GradientColorKey[] colorKeys, GradientAlphaKey[] alphaKeys) { this.colorKeys = colorKeys; this.alphaKeys = alphaKeys; }
    }

    public struct GradientColorKey
    {
        public Color color;
        public float time;
        public GradientColorKey(Color color, float time) { this.color = color; this.time = time; }
    }

    public struct GradientAlphaKey
    {
        public float alpha, time;
        public GradientAlphaKey(float alpha, float time) { this.alpha = alpha; this.time = time; }
    }

    public class ParticleSystem : Component
    {
        public float duration = 1;
        public bool playOnAwake = true;
        public Color startColor = Color.white;
        public float startDelay;
        internal bool colorOverLifetimeEnabled;
        internal Gradient colorOverLifetimeColor = new Gradient();
        float playingUntil = -1;

        public bool isPlaying => Time.time < playingUntil;
        public void Play() { playingUntil = Time.time + startDelay + duration; }
        public ColorOverLifetimeModule colorOverLifetime => new ColorOverLifetimeModule { system = this };

        public struct ColorOverLifetimeModule
        {
            internal ParticleSystem system;
            public bool enabled { get => system.colorOverLifetimeEnabled; set => system.colorOverLifetimeEnabled = value; }
            public Gradient color { get => system.colorOverLifetimeColor; set => system.colorOverLifetimeColor = value; }
        }
    }

    public class ParticleSystemRenderer : Component
    {
        public Material material;
    }

    public class GUIStyleState
    {
        public Color textColor;
    }

    public class GUIStyle
    {
        public TextAnchor alignment;
        public int fontSize;
        public GUIStyleState normal = new GUIStyleState();
    }

    public static class GUI
    {
        /// <summary> The labels drawn this frame, for the host to show. </summary>
        public static readonly List<string> labels = new List<string>();
        /// <summary>
        /// This stub only records the text, while Unity draws the label on screen.
        /// </summary>
        public static void Label(Rect position, string text, GUIStyle style) { labels.Add(text); }
    }
}
