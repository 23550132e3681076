// Stand-in for UnityEngine.Time (Unity engine): a simulated clock that the Engine moves one
// frame (1/50 s, scaled by timeScale) at a time, so that every run is the same.
namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; private set; }

        public static float unscaledDeltaTime { get; private set; }

        public static float time { get; private set; }

        public static float unscaledTime { get; private set; }

        public static float timeScale { get; set; } = 1f;

        internal static int frameCount { get; private set; }

        internal static void Advance(float frameSeconds)
        {
            frameCount++;
            unscaledDeltaTime = frameSeconds;
            deltaTime = frameSeconds * timeScale;
            unscaledTime += unscaledDeltaTime;
            time += deltaTime;
        }

        internal static void Reset()
        {
            deltaTime = 0f;
            unscaledDeltaTime = 0f;
            time = 0f;
            unscaledTime = 0f;
            timeScale = 1f;
            frameCount = 0;
        }
    }
}
