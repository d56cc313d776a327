// Stand-in for the Unity engine's maths types (animation curves), written for this project; not
// Unity's source. Evaluate interpolates the keys with cubic Hermite segments from their tangents,
// as Unity does, and holds the first and last values outside the keys.
using System;

namespace UnityEngine
{
    [Serializable]
    public struct Keyframe
    {
        float m_Time;
        float m_Value;
        float m_InTangent;
        float m_OutTangent;

        public Keyframe(float time, float value)
        {
            m_Time = time; m_Value = value; m_InTangent = 0f; m_OutTangent = 0f;
        }

        public Keyframe(float time, float value, float inTangent, float outTangent)
        {
            m_Time = time; m_Value = value; m_InTangent = inTangent; m_OutTangent = outTangent;
        }

        public float time { get { return m_Time; } set { m_Time = value; } }
        public float value { get { return m_Value; } set { m_Value = value; } }
        /// <summary>Slope (value per time) arriving at the key.</summary>
        public float inTangent { get { return m_InTangent; } set { m_InTangent = value; } }
        /// <summary>Slope (value per time) leaving the key.</summary>
        public float outTangent { get { return m_OutTangent; } set { m_OutTangent = value; } }
    }

    [Serializable]
    public class AnimationCurve
    {
        Keyframe[] m_Keys;

        public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }

        public AnimationCurve() { m_Keys = new Keyframe[0]; }

        /// <summary>The keys in time order (a copy; assign to change them).</summary>
        public Keyframe[] keys
        {
            get { return (Keyframe[])m_Keys.Clone(); }
            set
            {
                Keyframe[] src = value ?? new Keyframe[0];
                int[] order = new int[src.Length];
                for (int i = 0; i < order.Length; i++) order[i] = i;
                Array.Sort(order, (i, j) => { int c = src[i].time.CompareTo(src[j].time); return c != 0 ? c : i.CompareTo(j); });
                m_Keys = new Keyframe[src.Length];
                for (int i = 0; i < order.Length; i++) m_Keys[i] = src[order[i]];
            }
        }

        public int length { get { return m_Keys.Length; } }

        /// <summary>A straight line from (timeStart, valueStart) to (timeEnd, valueEnd).</summary>
        public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
        {
            if (timeStart == timeEnd)
                return new AnimationCurve(new Keyframe(timeStart, valueStart));
            float slope = (valueEnd - valueStart) / (timeEnd - timeStart);
            return new AnimationCurve(new Keyframe(timeStart, valueStart, 0f, slope), new Keyframe(timeEnd, valueEnd, slope, 0f));
        }

        /// <summary>The curve's value at the time: 0 without keys, clamped to the end keys outside them.</summary>
        public float Evaluate(float time)
        {
            Keyframe[] k = m_Keys;
            if (k.Length == 0) return 0f;
            if (k.Length == 1 || time <= k[0].time) return k[0].value;
            if (time >= k[k.Length - 1].time) return k[k.Length - 1].value;

            int i = 0;
            while (i < k.Length - 2 && time >= k[i + 1].time) i++;
            Keyframe k0 = k[i], k1 = k[i + 1];

            float dt = k1.time - k0.time;
            if (dt <= 0f) return k1.value;
            // An infinite tangent makes a step: the value holds until the next key.
            if (float.IsInfinity(k0.outTangent) || float.IsInfinity(k1.inTangent)) return k0.value;

            float s = (time - k0.time) / dt;
            float s2 = s * s, s3 = s2 * s;
            float m0 = k0.outTangent * dt;
            float m1 = k1.inTangent * dt;
            return (2f * s3 - 3f * s2 + 1f) * k0.value
                 + (s3 - 2f * s2 + s) * m0
                 + (-2f * s3 + 3f * s2) * k1.value
                 + (s3 - s2) * m1;
        }
    }
}
