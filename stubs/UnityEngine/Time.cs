// Stand-in for UnityEngine.Time (Unity engine): clocks that advance with the frame loop.
namespace UnityEngine
{
    public static class Time
    {
        internal static float currentTime;
        internal static float currentUnscaledTime;
        internal static float currentDelta;
        internal static float currentUnscaledDelta;
        internal static int frames;
        internal static float levelLoadTime;

        public static float time { get { return currentTime; } }
        public static float unscaledTime { get { return currentUnscaledTime; } }
        public static float deltaTime { get { return currentDelta; } }
        public static float unscaledDeltaTime { get { return currentUnscaledDelta; } }
        /// <summary>
        /// This value is not smoothed: it equals deltaTime, unlike Unity, which smooths it over
        /// recent frames.
        /// </summary>
        public static float smoothDeltaTime { get { return currentDelta; } }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float fixedTime { get { return currentTime; } }
        public static float realtimeSinceStartup { get { return currentUnscaledTime; } }
        public static float timeSinceLevelLoad { get { return currentTime - levelLoadTime; } }
        public static int frameCount { get { return frames; } }
        public static float timeScale { get; set; } = 1f;
        public static float maximumDeltaTime { get; set; } = 0.3333333f;

        internal static void Advance(float unscaledDelta)
        {
            frames++;
            currentUnscaledDelta = unscaledDelta;
            // The delta is not clamped to maximumDeltaTime in this stub, whereas Unity caps
            // deltaTime at that value.
            currentDelta = unscaledDelta * timeScale;
            currentUnscaledTime += unscaledDelta;
            currentTime += currentDelta;
        }

        internal static void Reset()
        {
            currentTime = currentUnscaledTime = currentDelta = currentUnscaledDelta = levelLoadTime = 0f;
            frames = 0;
            timeScale = 1f;
        }
    }
}
