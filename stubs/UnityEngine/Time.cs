// Stands in for Unity's engine: UnityEngine.Time, one clock that the host's frames advance.
using UnityEngine.StandIn;

namespace UnityEngine
{
    public static class Time
    {
        static double sTime;
        static int sFrameCount;

        public static float time { get { return (float)sTime; } }
        public static float deltaTime { get { return Engine.FrameTime; } }
        public static float unscaledDeltaTime { get { return Engine.FrameTime; } }
        /// <summary>
        /// Here this is the same as deltaTime. Unity's fixedDeltaTime is a separate, settable fixed
        /// step, 0.02 by default.
        /// </summary>
        public static float fixedDeltaTime { get { return Engine.FrameTime; } }
        public static float realtimeSinceStartup { get { return (float)sTime; } }
        public static int frameCount { get { return sFrameCount; } }

        internal static void Advance(float dt) { sTime += dt; sFrameCount++; }

        internal static void Reset() { sTime = 0; sFrameCount = 0; }
    }
}
