// Stand-in for UnityEngine.Time (Unity engine, not available here): the host's frame loop advances it.
namespace UnityEngine
{
    public static partial class Time
    {
        public static float time;
        public static float fixedDeltaTime = 0.02f;
        public static float deltaTime;
        public static float unscaledTime;
        public static float unscaledDeltaTime;
        public static float timeScale = 1f;
        public static int frameCount;

        public static float realtimeSinceStartup
        {
            get { return (float)mClock.Elapsed.TotalSeconds; }
        }

        private static readonly System.Diagnostics.Stopwatch mClock = System.Diagnostics.Stopwatch.StartNew();
    }
}
