// Stand-in for the Unity engine's maths types (colours and gradients), written for this project;
// not Unity's source. Channels of Color are floats from 0 to 1, those of Color32 bytes.
using System;
using System.Globalization;

namespace UnityEngine
{
    [Serializable]
    public struct Color
    {
        public float r;
        public float g;
        public float b;
        public float a;

        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public Color(float r, float g, float b) { this.r = r; this.g = g; this.b = b; this.a = 1f; }

        public static Color white { get { return new Color(1f, 1f, 1f, 1f); } }
        public static Color black { get { return new Color(0f, 0f, 0f, 1f); } }
        public static Color red { get { return new Color(1f, 0f, 0f, 1f); } }
        public static Color green { get { return new Color(0f, 1f, 0f, 1f); } }
        // Unity's yellow is not pure (1, 1, 0).
        public static Color yellow { get { return new Color(1f, 235f / 255f, 4f / 255f, 1f); } }

        /// <summary>Linear blend from a to b, t clamped to 0..1.</summary>
        public static Color Lerp(Color a, Color b, float t)
        {
            t = Mathf.Clamp01(t);
            return new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t);
        }

        public static Color LerpUnclamped(Color a, Color b, float t)
        {
            return new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t);
        }

        // As in Unity, colours compare approximately (as 4-vectors).
        public static bool operator ==(Color lhs, Color rhs)
        {
            return new Vector4(lhs.r, lhs.g, lhs.b, lhs.a) == new Vector4(rhs.r, rhs.g, rhs.b, rhs.a);
        }
        public static bool operator !=(Color lhs, Color rhs) { return !(lhs == rhs); }

        public static implicit operator Color32(Color c)
        {
            return new Color32(ToByte(c.r), ToByte(c.g), ToByte(c.b), ToByte(c.a));
        }

        static byte ToByte(float f) { return (byte)Mathf.RoundToInt(Mathf.Clamp01(f) * 255f); }

        public override bool Equals(object other)
        {
            if (!(other is Color)) return false;
            Color o = (Color)other;
            return r.Equals(o.r) && g.Equals(o.g) && b.Equals(o.b) && a.Equals(o.a);
        }
        public override int GetHashCode() { return r.GetHashCode() ^ (g.GetHashCode() << 2) ^ (b.GetHashCode() >> 2) ^ (a.GetHashCode() >> 1); }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a);
        }
    }

    [Serializable]
    public struct Color32
    {
        public byte r;
        public byte g;
        public byte b;
        public byte a;

        public Color32(byte r, byte g, byte b, byte a) { this.r = r; this.g = g; this.b = b; this.a = a; }

        public static implicit operator Color(Color32 c)
        {
            return new Color(c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f);
        }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "RGBA({0}, {1}, {2}, {3})", r, g, b, a);
        }
    }

    [Serializable]
    public struct GradientColorKey
    {
        public Color color;
        public float time;

        public GradientColorKey(Color col, float time) { this.color = col; this.time = time; }
    }

    [Serializable]
    public struct GradientAlphaKey
    {
        public float alpha;
        public float time;

        public GradientAlphaKey(float alpha, float time) { this.alpha = alpha; this.time = time; }
    }

    /// <summary>
    /// Colour and alpha keys along 0..1; Evaluate blends the two keys around the time, each list
    /// on its own, and holds the first and last key outside them. A new gradient is opaque white.
    /// </summary>
    [Serializable]
    public class Gradient
    {
        GradientColorKey[] _colorKeys = { new GradientColorKey(Color.white, 0f), new GradientColorKey(Color.white, 1f) };
        GradientAlphaKey[] _alphaKeys = { new GradientAlphaKey(1f, 0f), new GradientAlphaKey(1f, 1f) };

        public GradientColorKey[] colorKeys
        {
            get { return (GradientColorKey[])_colorKeys.Clone(); }
            set { _colorKeys = Sorted(value, k => k.time); }
        }

        public GradientAlphaKey[] alphaKeys
        {
            get { return (GradientAlphaKey[])_alphaKeys.Clone(); }
            set { _alphaKeys = Sorted(value, k => k.time); }
        }

        static T[] Sorted<T>(T[] keys, Func<T, float> time)
        {
            if (keys == null) return new T[0];
            T[] copy = (T[])keys.Clone();
            // Stable sort by time.
            int[] order = new int[copy.Length];
            for (int i = 0; i < order.Length; i++) order[i] = i;
            Array.Sort(order, (i, j) => { int c = time(keys[i]).CompareTo(time(keys[j])); return c != 0 ? c : i.CompareTo(j); });
            for (int i = 0; i < order.Length; i++) copy[i] = keys[order[i]];
            return copy;
        }

        /// <summary>
        /// Unity's Gradient also has a mode, and in Fixed mode it returns a key's colour without
        /// blending; this stub has no mode and always blends linearly between the keys on either
        /// side of the time.
        /// </summary>
        public Color Evaluate(float time)
        {
            Color c = Color.white;
            GradientColorKey[] ck = _colorKeys;
            if (ck.Length > 0)
            {
                if (time <= ck[0].time) c = ck[0].color;
                else if (time >= ck[ck.Length - 1].time) c = ck[ck.Length - 1].color;
                else
                {
                    for (int i = 0; i < ck.Length - 1; i++)
                    {
                        if (time <= ck[i + 1].time)
                        {
                            float span = ck[i + 1].time - ck[i].time;
                            float t = span > 0f ? (time - ck[i].time) / span : 1f;
                            c = Color.LerpUnclamped(ck[i].color, ck[i + 1].color, t);
                            break;
                        }
                    }
                }
            }
            float alpha = 1f;
            GradientAlphaKey[] ak = _alphaKeys;
            if (ak.Length > 0)
            {
                if (time <= ak[0].time) alpha = ak[0].alpha;
                else if (time >= ak[ak.Length - 1].time) alpha = ak[ak.Length - 1].alpha;
                else
                {
                    for (int i = 0; i < ak.Length - 1; i++)
                    {
                        if (time <= ak[i + 1].time)
                        {
                            float span = ak[i + 1].time - ak[i].time;
                            float t = span > 0f ? (time - ak[i].time) / span : 1f;
                            alpha = ak[i].alpha + (ak[i + 1].alpha - ak[i].alpha) * t;
                            break;
                        }
                    }
                }
            }
            c.a = alpha;
            return c;
        }
    }
}
