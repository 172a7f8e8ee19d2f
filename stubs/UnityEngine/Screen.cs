// Stand-in for UnityEngine.Screen (Unity engine, not available here): a screen of set size; the host may change width, height and safeArea.
namespace UnityEngine
{
    public static partial class Screen
    {
        private static Rect? mSafeArea;

        public static int width { get; set; } = 1280;

        public static int height { get; set; } = 720;

        public static float dpi { get; set; } = 160f;

        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;

        /// <summary>The full screen unless the host sets an inset area.</summary>
        public static Rect safeArea
        {
            get { return mSafeArea ?? new Rect(0f, 0f, width, height); }
            set { mSafeArea = value; }
        }
    }
}
