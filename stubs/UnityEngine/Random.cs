// Stands in for Unity's engine: UnityEngine.Random (xorshift128, seedable; float ranges inclusive, int max exclusive).
using System;

namespace UnityEngine
{
    public static class Random
    {
        [Serializable]
        public struct State
        {
            internal uint s0, s1, s2, s3;
        }

        static State sState = Seeded(Environment.TickCount);

        static State Seeded(int seed)
        {
            State s = new State();
            s.s0 = (uint)seed;
            s.s1 = s.s0 * 1812433253u + 1u;
            s.s2 = s.s1 * 1812433253u + 1u;
            s.s3 = s.s2 * 1812433253u + 1u;
            return s;
        }
        static uint Next()
        {
            uint t = sState.s0 ^ (sState.s0 << 11);
            sState.s0 = sState.s1; sState.s1 = sState.s2; sState.s2 = sState.s3;
            sState.s3 = sState.s3 ^ (sState.s3 >> 19) ^ t ^ (t >> 8);
            return sState.s3;
        }

        public static void InitState(int seed) { sState = Seeded(seed); }
        /// <summary>
        /// This is set-only here, while Unity's obsolete seed can also be read.
        /// </summary>
        [Obsolete("Use InitState")]
        public static int seed { set { InitState(value); } }
        public static State state { get { return sState; } set { sState = value; } }

        // In [0, 1], both ends included.
        public static float value { get { return (Next() & 0x7FFFFFu) / 8388607f; } }
        public static float Range(float min, float max) { return min + (max - min) * value; }
        public static int Range(int min, int max)
        {
            if (min == max) return min;
            if (min < max) return min + (int)(Next() % (uint)((long)max - min));
            return min - (int)(Next() % (uint)((long)min - max));
        }

        public static Vector3 onUnitSphere
        {
            get
            {
                float z = Range(-1f, 1f), a = Range(0f, 2f * Mathf.PI), r = Mathf.Sqrt(Mathf.Max(0f, 1f - z * z));
                return new Vector3(r * Mathf.Cos(a), r * Mathf.Sin(a), z);
            }
        }
        public static Vector3 insideUnitSphere { get { return onUnitSphere * Mathf.Pow(value, 1f / 3f); } }
        public static Vector2 insideUnitCircle
        {
            get
            {
                float a = Range(0f, 2f * Mathf.PI), r = Mathf.Sqrt(value);
                return new Vector2(r * Mathf.Cos(a), r * Mathf.Sin(a));
            }
        }
        public static Quaternion rotation { get { return Quaternion.Euler(Range(0f, 360f), Range(0f, 360f), Range(0f, 360f)); } }
    }
}
