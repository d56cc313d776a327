// Stand-in for the Unity engine's maths types (Random), written for this project; not Unity's source.
// The generator starts from a fixed seed so that every run draws the same numbers.
using System;

namespace UnityEngine
{
    public static class Random
    {
        const int DefaultSeed = 12345;
        static System.Random s_Rng = new System.Random(DefaultSeed);

        /// <summary>An int from min (included) to max (excluded); min when they are equal.</summary>
        public static int Range(int min, int max)
        {
            if (min < max) return (int)(min + (long)(s_Rng.NextDouble() * ((long)max - min)));
            if (min == max) return min;
            // Reversed bounds: Unity returns a value in (max, min].
            return (int)(min - (long)(s_Rng.NextDouble() * ((long)min - max)));
        }

        /// <summary>A float from min to max, both included.</summary>
        public static float Range(float min, float max)
        {
            // t is in [0, 1], both ends reachable.
            float t = s_Rng.Next(0, (1 << 23) + 1) / (float)(1 << 23);
            return min + (max - min) * t;
        }
    }
}
