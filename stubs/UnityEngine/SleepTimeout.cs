// Stand-in for UnityEngine.SleepTimeout (Unity engine, not available here): Screen.sleepTimeout's special values.
namespace UnityEngine
{
    public sealed partial class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }
}
