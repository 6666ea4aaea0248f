// Stand-in for UnityEngine.Time: game time advanced by EngineLoop.Frame (scaled and unscaled), fixed step 0.02 s.
namespace UnityEngine
{
    public static class Time
    {
        static float s_DeltaTime;
        internal static bool m_InFixedStep;

        public static float time { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float timeScale { get; set; } = 1f;
        public static int frameCount { get; private set; }

        public static float deltaTime
        {
            get { return m_InFixedStep ? fixedDeltaTime : s_DeltaTime; }
        }

        public static float realtimeSinceStartup
        {
            // Follows the frame steps rather than the wall clock as in Unity, so it does not move
            // within a frame.
            get { return unscaledTime; }
        }

        internal static void BeginFrame(float dt)
        {
            frameCount++;
            unscaledDeltaTime = dt;
            unscaledTime += dt;
            s_DeltaTime = dt * timeScale;
            time += s_DeltaTime;
        }

        internal static void Reset()
        {
            time = 0f;
            unscaledTime = 0f;
            unscaledDeltaTime = 0f;
            s_DeltaTime = 0f;
            fixedDeltaTime = 0.02f;
            timeScale = 1f;
            frameCount = 0;
            m_InFixedStep = false;
        }
    }
}
