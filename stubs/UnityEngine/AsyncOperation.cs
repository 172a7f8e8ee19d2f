// Stand-in for UnityEngine.AsyncOperation (Unity engine, not available here): an operation a coroutine can wait on; completed by the stand-in.
namespace UnityEngine
{
    public partial class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; private set; }

        public float progress { get; internal set; }

        internal void SetDone()
        {
            progress = 1f;
            isDone = true;
        }
    }
}
