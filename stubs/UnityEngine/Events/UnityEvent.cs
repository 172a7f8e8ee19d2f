// Stand-in for UnityEngine.Events.UnityEvent and its generic forms (Unity engine, not available here): listeners added at run time, invoked in order.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    [Serializable]
    public abstract partial class UnityEventBase
    {
        /// <summary>
        /// Only listeners added at run time are held here, so Invoke never runs persistent calls.
        /// Unity's UnityEventBase also keeps the calls set in the Inspector and invokes them along
        /// with these.
        /// </summary>
        protected readonly List<Delegate> mListeners = new List<Delegate>();

        public void RemoveAllListeners()
        {
            mListeners.Clear();
        }

        protected Delegate[] Snapshot()
        {
            return mListeners.ToArray();
        }
    }

    [Serializable]
    public partial class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) { mListeners.Add(call); }
        public void RemoveListener(UnityAction call) { mListeners.Remove(call); }

        public void Invoke()
        {
            foreach (UnityAction d in Snapshot())
                d();
        }
    }

    [Serializable]
    public partial class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) { mListeners.Add(call); }
        public void RemoveListener(UnityAction<T0> call) { mListeners.Remove(call); }

        public void Invoke(T0 arg0)
        {
            foreach (UnityAction<T0> d in Snapshot())
                d(arg0);
        }
    }

    [Serializable]
    public partial class UnityEvent<T0, T1> : UnityEventBase
    {
        public void AddListener(UnityAction<T0, T1> call) { mListeners.Add(call); }

        public void Invoke(T0 arg0, T1 arg1)
        {
            foreach (UnityAction<T0, T1> d in Snapshot())
                d(arg0, arg1);
        }
    }

    [Serializable]
    public partial class UnityEvent<T0, T1, T2> : UnityEventBase
    {
        public void AddListener(UnityAction<T0, T1, T2> call) { mListeners.Add(call); }

        public void Invoke(T0 arg0, T1 arg1, T2 arg2)
        {
            foreach (UnityAction<T0, T1, T2> d in Snapshot())
                d(arg0, arg1, arg2);
        }
    }
}
