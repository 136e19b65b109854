// Stand-in for the rest of the Unity engine that the game calls (no Unity here): time, screen,
// touches, resources, animation, sound, particles, materials, immediate GUI, text measuring,
// player preferences kept in a file, the application and the log.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        /// <summary>
        /// A fixed 0.02 seconds per frame, unlike Unity, where deltaTime is measured anew each
        /// frame.
        /// </summary>
        public const float deltaTime = 0.02f;
        public static float time { get; internal set; }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 1920 by 1080, unlike Unity, which reports the real window or display size.
        /// </summary>
        public const int width = 1920, height = 1080;
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId;
        public Vector2 position;
        public TouchPhase phase;
    }

    /// <summary>One finger at most, set by the host for each frame.</summary>
    public static class Input
    {
        internal static Touch? touch;
        public static int touchCount => touch.HasValue ? 1 : 0;
        /// <summary>
        /// The index is ignored and the single touch is returned, with fingerId always 0. With no
        /// touch set, touch.Value throws InvalidOperationException, whereas Unity throws for an
        /// index out of range.
        /// </summary>
        public static Touch GetTouch(int index) => touch.Value;
        public static void SetTouch(TouchPhase phase, Vector2 position) => touch = new Touch { position = position, phase = phase };
        public static void ClearTouch() => touch = null;
    }

    public class Sprite : Object { }

    public class TextAsset : Object
    {
        public string text;
    }

    public class AudioClip : Object { }

    public static class Resources
    {
        /// <summary>Prefabs come from the host, text assets from the program's Resources folder; any sprite is a blank placeholder.</summary>
        public static Object Load(string path) => Load(path, typeof(Object));
        public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));

        static Object Load(string path, Type type)
        {
            if (type == typeof(Sprite)) return new Sprite { name = path };
            if (type == typeof(TextAsset))
            {
                var file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".xml");
                return File.Exists(file) ? new TextAsset { name = path, text = File.ReadAllText(file) } : null;
            }
            return Engine.Prefab(path);
        }
    }

    public class AnimationState
    {
        public float speed = 1;
        public int layer;
    }

    public class Animation : Behaviour
    {
        [NonSerialized] Dictionary<string, AnimationState> states;

        public AnimationState this[string clip]
        {
            get
            {
                states ??= new Dictionary<string, AnimationState>();
                return states.TryGetValue(clip, out var s) ? s : states[clip] = new AnimationState();
            }
        }

        /// <summary>
        /// CrossFade and Stop do nothing here, unlike Unity, which blends to or halts the named
        /// clip.
        /// </summary>
        public void CrossFade(string clip) { }
        public void Stop(string clip) { }
    }

    public class AudioSource : Behaviour
    {
        public void PlayOneShot(AudioClip clip) { }
    }

    public class ParticleSystem : Component
    {
        public struct MainModule
        {
            public float duration;
        }

        public MainModule main;
        public void Play() { }
    }

    public class Material
    {
        public Color color = Color.white;
        public void SetColor(string property, Color c) => color = c;
    }

    public class Renderer : Component
    {
        [NonSerialized] Material own;
        public Material material => own ??= new Material();
    }

    public class CanvasGroup : Component
    {
        float value = 1;
        public float alpha { get => value; set => this.value = Math.Clamp(value, 0f, 1f); }
    }

    public enum TextAnchor { UpperLeft }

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
        public static void Label(Rect position, string text, GUIStyle style) => Engine.labels.Add((position, text));
    }

    public struct TextGenerationSettings
    {
        public int fontSize;
    }

    /// <summary>Estimates a glyph as half the font size wide and a line as 1.2 times its size high.</summary>
    public class TextGenerator
    {
        public float GetPreferredWidth(string s, TextGenerationSettings settings) =>
            s.Split('\n').Max(l => l.Length) * settings.fontSize * 0.5f;
        public float GetPreferredHeight(string s, TextGenerationSettings settings) =>
            s.TrimEnd('\n').Split('\n').Length * settings.fontSize * 1.2f;
    }

    /// <summary>Kept as lines of key=value in a file of the persistent data folder.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, string> values;
        static string File => Path.Combine(Application.persistentDataPath, "prefs.txt");

        internal static void Reload() =>
            values = System.IO.File.Exists(File)
                ? System.IO.File.ReadAllLines(File).Select(l => l.Split('=', 2)).ToDictionary(p => p[0], p => p[1])
                : new Dictionary<string, string>();

        static Dictionary<string, string> Values { get { if (values == null) Reload(); return values; } }

        public static bool HasKey(string key) => Values.ContainsKey(key);
        public static void SetInt(string key, int value) => Values[key] = value.ToString();

        public static void Save()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            System.IO.File.WriteAllLines(File, Values.Select(p => p.Key + "=" + p.Value));
        }
    }

    public enum RuntimePlatform { Android, IPhonePlayer, OSXPlayer }

    public static class Application
    {
        public static string persistentDataPath => Path.Combine(AppContext.BaseDirectory, "save");
        /// <summary>
        /// Always Android, unlike Unity, which reports the platform actually running.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.Android;
        public static void OpenURL(string url) => Console.WriteLine("[open url] " + url);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine("[log] " + (message is null ? "Null" : message));
        public static void LogException(Exception e) => Console.WriteLine("[error] " + e);
    }
}
