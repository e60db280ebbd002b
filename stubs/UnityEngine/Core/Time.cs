// Stand-in for Unity's UnityEngine.Time, written for this game; not Unity's code.
namespace UnityEngine
{
    /// <summary>
    /// Simulated time of the frame loop, not the wall clock.
    /// </summary>
    public static class Time
    {
        private static float _deltaTime;
        private static bool _inFixedStep;

        public static float timeScale = 1f;
        public static float fixedDeltaTime = 0.02f;

        public static float unscaledDeltaTime { get; private set; }
        public static float time { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float fixedTime { get; private set; }
        public static int frameCount { get; private set; }

        /// <summary>
        /// Inside FixedUpdate this is fixedDeltaTime, as in Unity.
        /// </summary>
        public static float deltaTime => _inFixedStep ? fixedDeltaTime : _deltaTime;

        internal static void BeginFrame(float unscaled)
        {
            frameCount++;
            unscaledDeltaTime = unscaled;
            _deltaTime = unscaled * timeScale;
            unscaledTime += unscaled;
            time += _deltaTime;
        }

        internal static void BeginFixedStep()
        {
            _inFixedStep = true;
            fixedTime += fixedDeltaTime;
        }

        internal static void EndFixedStep()
        {
            _inFixedStep = false;
        }
    }
}
