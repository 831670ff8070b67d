// Stand-in for UnityEngine.Time (Unity is not here): the frame clock that Engine.Step advances.
namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; private set; }
        public static float time { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float unscaledTime { get; private set; }
        public static int frameCount { get; private set; }
        public static float timeScale { get; set; } = 1f;

        /// <summary>Frame-clock time since the world was reset (no wall clock).</summary>
        public static float realtimeSinceStartup => unscaledTime;

        internal static void Advance(float dt)
        {
            unscaledDeltaTime = dt;
            unscaledTime += dt;
            deltaTime = dt * timeScale;
            time += deltaTime;
            frameCount++;
        }

        internal static void ResetForHost()
        {
            deltaTime = 0f;
            time = 0f;
            unscaledDeltaTime = 0f;
            unscaledTime = 0f;
            frameCount = 0;
            timeScale = 1f;
        }
    }
}
