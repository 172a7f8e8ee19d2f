// Stand-in for UnityEngine.Application (Unity engine, not available here): quit cancellation, as used by UI parts.
namespace UnityEngine
{
    public static partial class Application
    {
        /// <summary>Stand-in only: how often CancelQuit was called.</summary>
        public static int cancelQuitCount { get; private set; }

        public static void CancelQuit()
        {
            cancelQuitCount++;
        }
    }
}
