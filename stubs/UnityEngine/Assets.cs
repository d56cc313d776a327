// Stand-in for the Unity engine (the host), written for this project: assets as blank placeholders
// (no pixels, no sound), attributes the game's inspector fields carry, AudioSource timing in game time,
// and WWW with no network (file:// URLs are read).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        readonly string _text;
        readonly byte[] _bytes;
        public TextAsset() : this("", new byte[0]) { }
        internal TextAsset(string text, byte[] bytes) { _text = text; _bytes = bytes; }
        public string text { get { return _text; } }
        public byte[] bytes { get { return _bytes; } }
    }

    public class Texture : Object
    {
        public virtual int width { get; set; } = 1;
        public virtual int height { get; set; } = 1;
    }

    public enum TextureFormat { ARGB32 }

    public sealed class Texture2D : Texture
    {
        byte[] data = new byte[0];
        public Texture2D() { }
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
        public Texture2D(int width, int height, TextureFormat format, bool mipChain) : this(width, height) { }
        /// <summary>Keeps the bytes as they are; no image is decoded.</summary>
        public bool LoadImage(byte[] bytes) { data = bytes; return bytes != null && bytes.Length > 0; }
        /// <summary>
        /// This hands back whatever bytes LoadImage kept, or an empty array, unlike Unity, which
        /// encodes the texture's pixels as PNG. The width and height also stay as they were after
        /// LoadImage, where Unity resizes the texture to the image.
        /// </summary>
        public byte[] EncodeToPNG() { return data; }
    }

    public sealed class Sprite : Object
    {
        public Texture2D texture = new Texture2D();
        public Rect rect = new Rect(0f, 0f, 1f, 1f);
        public Vector4 border;
        public Vector2 pivot = new Vector2(0.5f, 0.5f);
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return new Sprite { texture = texture, rect = rect, pivot = pivot, name = texture != null ? texture.name : "" };
        }
    }

    public sealed class Font : Object { }

    public sealed class Shader : Object
    {
        /// <summary>
        /// This always returns a new shader with the given name, unlike Unity, which returns null
        /// for a shader it cannot find.
        /// </summary>
        public static Shader Find(string name) { return new Shader { name = name }; }
    }

    public class Material : Object
    {
        readonly Dictionary<string, float> values = new Dictionary<string, float>();
        public Shader shader;
        public Texture mainTexture;
        public Color color = Color.white;
        public Vector2 mainTextureScale = Vector2.one;
        public Vector2 mainTextureOffset;
        public Material(Shader shader) { this.shader = shader; }
        /// <summary>
        /// The copy carries over only the shader, main texture and colour. Float values and texture
        /// scale and offset are dropped, unlike Unity, where a copy takes every property.
        /// </summary>
        public Material(Material source) { shader = source.shader; mainTexture = source.mainTexture; color = source.color; }
        public void SetFloat(string name, float value) { values[name] = value; }
        public void SetInt(string name, int value) { values[name] = value; }
        public float GetFloat(string name) { float v; return values.TryGetValue(name, out v) ? v : 0f; }
    }

    /// <summary>Draws an object with its material; here the material is data only.</summary>
    public class Renderer : Component
    {
        Material _material;
        public Material material
        {
            // With no material set, a blank one with a null shader is created and kept. Unity
            // instead makes a copy of the shared material.
            get { if (_material == null) _material = new Material((Shader)null); return _material; }
            set { _material = value; }
        }
    }

    public sealed class MeshRenderer : Renderer { }

    public sealed class RuntimeAnimatorController : Object { }

    /// <summary>Holds its controller; no animation runs.</summary>
    public sealed class Animator : Behaviour
    {
        public RuntimeAnimatorController runtimeAnimatorController;
    }

    /// <summary>Immediate-mode GUI: nothing is drawn.</summary>
    public static class GUI
    {
        public static void Label(Rect position, GUIContent content, GUIStyle style) { }
    }

    public sealed class GUIContent
    {
        public string text;
        public GUIContent(string text) { this.text = text; }
    }

    public sealed class GUIStyleState
    {
        public Color textColor;
    }

    public sealed class GUIStyle
    {
        public int fontSize;
        public FontStyle fontStyle;
        public GUIStyleState normal = new GUIStyleState();
    }

    /// <summary>A blank sound: it has a length and nothing to hear.</summary>
    public sealed class AudioClip : Object
    {
        public float length { get; set; } = 1f;
    }

    public sealed class AudioSource : Behaviour
    {
        float startedAt = float.NegativeInfinity;
        bool playing;
        public AudioClip clip;
        public float volume = 1f;
        public float pitch = 1f;
        public bool loop;
        public bool playOnAwake = true;

        /// <summary>Plays for the clip's length (over the pitch) in game time, or until stopped when looping.</summary>
        public bool isPlaying
        {
            get { return playing && clip != null && (loop || Time.time - startedAt < clip.length / Mathf.Max(0.01f, Mathf.Abs(pitch))); }
        }

        public float time
        {
            get { return isPlaying ? (Time.time - startedAt) * pitch % clip.length : 0f; }
            set { startedAt = Time.time - value / Mathf.Max(0.01f, Mathf.Abs(pitch)); }
        }

        public void Play() { playing = true; startedAt = Time.time; }
        public void Stop() { playing = false; }
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class PropertyAttribute : Attribute { }

    public sealed class HeaderAttribute : PropertyAttribute
    {
        public readonly string header;
        public HeaderAttribute(string header) { this.header = header; }
    }

    public sealed class SpaceAttribute : PropertyAttribute
    {
        public SpaceAttribute() { }
        public SpaceAttribute(float height) { }
    }

    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }
    [AttributeUsage(AttributeTargets.Class)] public sealed class DisallowMultipleComponent : Attribute { }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public RequireComponent(Type type) { }
        public RequireComponent(Type type, Type type2) { }
    }

    public sealed class WWWForm
    {
        readonly StringBuilder body = new StringBuilder();
        public Dictionary<string, string> headers { get; } = new Dictionary<string, string> { { "Content-Type", "application/x-www-form-urlencoded" } };
        public byte[] data { get { return Encoding.UTF8.GetBytes(body.ToString()); } }
        public void AddField(string name, string value)
        {
            if (body.Length > 0) body.Append('&');
            body.Append(Uri.EscapeDataString(name)).Append('=').Append(Uri.EscapeDataString(value ?? ""));
        }
        public void AddField(string name, int value) { AddField(name, value.ToString()); }
    }

    /// <summary>No network on these machines: a request ends at once with an error; file:// URLs are read.</summary>
    public sealed class WWW : CustomYieldInstruction, IDisposable
    {
        public WWW(string url) : this(url, null, null) { }

        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            this.url = url;
            if (url != null && url.StartsWith("file://"))
            {
                string path = url.Substring("file://".Length);
                if (File.Exists(path)) bytes = File.ReadAllBytes(path);
                else error = "Couldn't open file " + path;
            }
            else error = "Cannot resolve destination host";
            if (bytes == null) bytes = new byte[0];
        }

        public string url { get; private set; }
        public string error { get; private set; }
        public Dictionary<string, string> responseHeaders { get; } = new Dictionary<string, string>();
        public byte[] bytes { get; private set; }
        public string text { get { return Encoding.UTF8.GetString(bytes); } }
        public bool isDone { get { return true; } }
        public float progress { get { return 1f; } }
        public Texture2D texture { get { var t = new Texture2D(); t.LoadImage(bytes); return t; } }
        public override bool keepWaiting { get { return false; } }
        public void Dispose() { }
    }
}
