// Stand-in for the Unity engine: frame time, advanced by a fixed step each frame of the stand-in's loop.
namespace UnityEngine
{
    public static class Time
    {
        internal const float Step = 1f / 30f;
        static float scale = 1f;
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float realtimeSinceStartup { get; private set; }
        public static float fixedTime { get { return time; } }
        public static int frameCount { get; private set; }
        public static float timeScale { get { return scale; } set { scale = value; } }

        internal static void Advance()
        {
            frameCount++;
            deltaTime = Step * scale;
            time += deltaTime;
            realtimeSinceStartup += Step;
        }
        internal static void Reset() { time = deltaTime = realtimeSinceStartup = 0f; frameCount = 0; scale = 1f; }
    }
}
