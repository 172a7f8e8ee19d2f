// Stand-in for UnityEngine.Application (Unity engine, not available here): quit cancellation, as used by UI parts.
namespace UnityEngine
{
    public static partial class Application
    {
        public static void CancelQuit()
        {
        }
    }
}
