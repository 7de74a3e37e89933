// Stands in for the outside Easing helpers: the standard quadratic, cubic and exponential easing curves,
// each mapping t in [0,1] to [0,1].
using System;

namespace Easing
{
    public static class Quadratic
    {
        public static float In(float t) { return t * t; }

        public static float Out(float t) { return t * (2f - t); }

        public static float InOut(float t) { return t < 0.5f ? 2f * t * t : 1f - 2f * (1f - t) * (1f - t); }
    }

    public static class Cubic
    {
        public static float In(float t) { return t * t * t; }

        public static float Out(float t) { float u = t - 1f; return u * u * u + 1f; }

        public static float InOut(float t) { return t < 0.5f ? 4f * t * t * t : 1f - 4f * (1f - t) * (1f - t) * (1f - t); }
    }

    public static class Exponential
    {
        public static float InOut(float t)
        {
            if (t == 0f) return 0f;
            if (t == 1f) return 1f;
            return t < 0.5f
                ? 0.5f * (float)Math.Pow(2.0, 20.0 * t - 10.0)
                : 1f - 0.5f * (float)Math.Pow(2.0, 10.0 - 20.0 * t);
        }
    }
}
