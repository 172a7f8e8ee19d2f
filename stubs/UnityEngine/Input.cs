// Stand-in for UnityEngine.Input and Touch (Unity engine, not available here): the touches and mouse values the host sets.
namespace UnityEngine
{
    public enum TouchPhase
    {
        Began,
        Moved,
        Stationary,
        Ended,
        Canceled
    }

    public partial struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public TouchPhase phase { get; set; }
        public int tapCount { get; set; }
    }

    public static partial class Input
    {
        /// <summary>Stand-in only: the touches on the screen now (set by the host).</summary>
        public static Touch[] touches { get; set; } = new Touch[0];

        public static int touchCount
        {
            get { return touches.Length; }
        }

        public static Vector3 mousePosition { get; set; }
        public static bool multiTouchEnabled { get; set; } = true;

        public static Touch GetTouch(int index)
        {
            return touches[index];
        }
    }
}
