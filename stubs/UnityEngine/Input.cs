// Stand-in for UnityEngine.Input (Unity engine, not available here): the touch count the host sets.
namespace UnityEngine
{
    public static partial class Input
    {
        /// <summary>Stand-in only: the number of touches on the screen now (set by the host).</summary>
        public static int touchCount { get; set; }
    }
}
