/*
 * A Stack<T> whose Push and TryPop each run under one private lock, so they can be called from
 * several threads. The constructors run without the lock and only set up the stack.
 */
using System.Collections.Generic;

namespace Fenralia.Platform.Core
{
    public class ConcurrentStack<T>
    {
        private readonly Stack<T> mStack;
        private readonly object mLock = new object();

        public ConcurrentStack()
        {
            mStack = new Stack<T>();
        }

        public ConcurrentStack(int capacity)
        {
            mStack = new Stack<T>(capacity);
        }

        public ConcurrentStack(IEnumerable<T> collection)
        {
            mStack = new Stack<T>(collection);
        }

        public void Push(T item)
        {
            lock (mLock)
            {
                mStack.Push(item);
            }
        }

        public bool TryPop(out T item)
        {
            lock (mLock)
            {
                // An empty stack gives false and default(T) instead of throwing, as Stack.Pop
                // would.
                if (mStack.Count <= 0)
                {
                    item = default(T);
                    return false;
                }

                item = mStack.Pop();
                return true;
            }
        }
    }
}
