// Stand-in for UnityEngine.AsyncOperation (Unity engine, not available here): an operation a coroutine can wait on; completed by the stand-in.
using System;

namespace UnityEngine
{
    public partial class AsyncOperation : YieldInstruction
    {
        private Action<AsyncOperation> mCompleted;

        public bool isDone { get; private set; }

        public float progress { get; internal set; }

        public int priority { get; set; }

        public event Action<AsyncOperation> completed
        {
            add
            {
                if (isDone)
                    value(this);
                else
                    mCompleted += value;
            }
            remove { mCompleted -= value; }
        }

        internal void SetDone()
        {
            if (isDone)
                return;
            progress = 1f;
            isDone = true;
            var handler = mCompleted;
            mCompleted = null;
            handler?.Invoke(this);
        }
    }
}
