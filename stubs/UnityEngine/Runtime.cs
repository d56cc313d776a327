// Stand-in for the Unity engine (the host), written for this project: Time on the host's fixed frame
// step, Input set by the host for one frame, Screen, Debug (to standard output), Application, scene
// loading by name or build index, and Resources (text files under 002_EvneTix/Resources, blank
// placeholders for everything else).
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static int frameCount { get; private set; }
        public static float timeScale { get; set; } = 1f;

        internal static void Advance(float step)
        {
            frameCount++;
            unscaledDeltaTime = step;
            deltaTime = step * timeScale;
            time += deltaTime;
        }

        internal static void Reset()
        {
            time = deltaTime = unscaledDeltaTime = 0f;
            frameCount = 0;
            timeScale = 1f;
        }
    }

    public enum KeyCode { None, Escape, UpArrow, DownArrow, Z }

    public static class Input
    {
        static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        static readonly bool[] held = new bool[3], down = new bool[3], up = new bool[3];

        public static Vector3 mousePosition { get; private set; }
        public static bool simulateMouseWithTouches { get; set; } = true;
        public static bool multiTouchEnabled { get; set; } = true;

        public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
        public static bool GetMouseButton(int button) { return held[button] || down[button]; }
        public static bool GetMouseButtonDown(int button) { return down[button]; }
        public static bool GetMouseButtonUp(int button) { return up[button]; }

        /// <summary>The host presses a key: it reads as down during the next frame.</summary>
        public static void PressKey(KeyCode key) { keysDown.Add(key); }
        public static void SetMousePosition(Vector3 position) { mousePosition = position; }

        /// <summary>The host presses or releases a mouse button: down/up read as such during the next frame.</summary>
        public static void SetMouseButton(int button, bool pressed)
        {
            if (held[button] == pressed) return;
            held[button] = pressed;
            if (pressed) down[button] = true; else up[button] = true;
        }

        internal static void EndFrame()
        {
            keysDown.Clear();
            Array.Clear(down, 0, 3);
            Array.Clear(up, 0, 3);
        }
    }

    public static class Screen
    {
        public static int width { get; set; } = 1280;
        public static int height { get; set; } = 720;
        public static int sleepTimeout { get; set; }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        /// <summary>
        /// The context argument is ignored here; Unity uses it to link the message to that object
        /// in the editor.
        /// </summary>
        public static void Log(object message, Object context) { Console.WriteLine(message); }
        public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
        public static void LogError(object message) { Console.WriteLine("Error: " + message); }
        public static void LogError(object message, Object context) { Console.WriteLine("Error: " + message); }
    }

    public enum RuntimePlatform { WindowsEditor, IPhonePlayer, Android }

    public enum SystemLanguage
    {
        Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English,
        Estonian, Faroese, Finnish, French, German, Greek, Hebrew, Hungarian, Icelandic, Indonesian, Italian,
        Japanese, Korean, Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian,
        Slovak, Slovenian, Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, ChineseSimplified,
        ChineseTraditional, Unknown
    }

    public static class Application
    {
        public static string persistentDataPath { get { return DataDir.Path; } }
        /// <summary>
        /// These three are fixed in this stub, whereas Unity reports the real play state, the
        /// build's version and the platform it runs on.
        /// </summary>
        public static bool isPlaying { get { return true; } }
        public static string version { get { return "1.0"; } }
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
        /// <summary>English unless the host sets another.</summary>
        public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;

        /// <summary>
        /// Only prints the URL, where Unity opens it.
        /// </summary>
        public static void OpenURL(string url) { Console.WriteLine("OpenURL " + url); }
        public static void Quit() { StandIn.Quit(); }

        [Obsolete("Use SceneManager.LoadScene")]
        public static void LoadLevel(string name) { StandIn.RequestScene(name); }
        [Obsolete("Use SceneManager.LoadScene")]
        public static void LoadLevel(int index) { StandIn.RequestScene(StandIn.SceneName(index)); }
        [Obsolete("Use SceneManager.LoadSceneAsync")]
        public static AsyncOperation LoadLevelAsync(int index) { return StandIn.LoadSceneAsync(StandIn.SceneName(index)); }
        [Obsolete("Use SceneManager.LoadSceneAsync")]
        public static AsyncOperation LoadLevelAsync(string name) { return StandIn.LoadSceneAsync(name); }
    }

    public static class Resources
    {
        /// <summary>Where the game's Resources folder is copied beside the program.</summary>
        static string Folder { get { return Path.Combine(AppContext.BaseDirectory, "Resources"); } }

        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }

        public static Object Load(string path, Type type)
        {
            string dir = Path.GetDirectoryName(Path.Combine(Folder, path));
            string file = null;
            if (Directory.Exists(dir))
                foreach (string f in Directory.GetFiles(dir))
                    if (Path.GetFileNameWithoutExtension(f) == Path.GetFileName(path)) { file = f; break; }
            if (file != null && type.IsAssignableFrom(typeof(TextAsset)))
                return new TextAsset(File.ReadAllText(file), File.ReadAllBytes(file)) { name = Path.GetFileName(path) };
            // A missing file, or a found file requested as a type that is not TextAsset or one of
            // its bases, gives null for TextAsset and Object, as in Unity, but a blank new
            // instance named after the path for any other concrete Object type, where Unity
            // returns null.
            if (type == typeof(TextAsset) || type == typeof(Object)) return null;
            if (type.IsAbstract || !typeof(Object).IsAssignableFrom(type)) return null;
            var asset = (Object)Activator.CreateInstance(type, true);
            asset.name = Path.GetFileName(path);
            return asset;
        }

        public static ResourceRequest LoadAsync<T>(string path) where T : Object
        {
            // Completes at once, with isDone true and progress 1 on return, where Unity finishes
            // the load over later frames.
            return new ResourceRequest { asset = Load<T>(path), progress = 1f, isDone = true };
        }
    }

    /// <summary>A 2D hit area, as data: no physics runs.</summary>
    public class Collider2D : Behaviour
    {
        public Vector2 offset;
    }

    public sealed class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
    }

    /// <summary>An orthographic camera: screen pixels to world units and back.</summary>
    public sealed class Camera : Behaviour
    {
        public float orthographicSize = 5f;
        public bool orthographic = true;

        public float aspect { get { return (float)Screen.width / Screen.height; } }

        /// <summary>
        /// Covers only the orthographic case and ignores both the orthographic flag and the
        /// camera's rotation; p.z passes straight through, where Unity treats it as a distance in
        /// front of the camera.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            float unit = 2f * orthographicSize / Screen.height;
            Vector3 c = transform.position;
            return new Vector3(c.x + (p.x - Screen.width / 2f) * unit, c.y + (p.y - Screen.height / 2f) * unit, p.z);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(string name) { StandIn.RequestScene(name); }
        public static void LoadScene(int index) { StandIn.RequestScene(StandIn.SceneName(index)); }
    }
}

namespace UnityEngine
{
    public class UnityException : Exception
    {
        public UnityException(string message) : base(message) { }
    }
}
