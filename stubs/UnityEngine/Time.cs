// Stand-in for Unity's Time: scaled and unscaled time advanced by the engine's fixed frame step.
namespace UnityEngine
{
    public static class Time
    {
        internal static double timeExact;          // kept in double so that waits do not drift
        internal static double unscaledTimeExact;

        public static float timeScale { get; set; } = 1f;
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static int frameCount { get; private set; }

        public static float unscaledTime
        {
            get { return (float)unscaledTimeExact; }
        }

        internal static void Advance(float step)
        {
            frameCount++;
            unscaledDeltaTime = step;
            deltaTime = step * timeScale;
            unscaledTimeExact += step;
            timeExact += deltaTime;
        }

        internal static void Reset()
        {
            timeScale = 1f;
            deltaTime = unscaledDeltaTime = 0f;
            frameCount = 0;
            timeExact = unscaledTimeExact = 0;
        }
    }
}
