using System.Collections.Generic;

namespace Blaze.Pooling
{
    /// <summary>
    /// Base of the pools: available objects on a stack, objects in use in a list. Subclasses decide
    /// how Get and Put move objects between them.
    /// </summary>
    public abstract class ObjectPool<T> : IObjectPool<T> where T : class
    {
        protected readonly Stack<T> AvailiableObjects = new Stack<T>();

        protected readonly List<T> InUseObjects = new List<T>();

        protected ObjectPool() : this(int.MaxValue)
        {
        }

        protected ObjectPool(int capacity)
        {
            Capacity = capacity;
        }

        /// <summary>
        /// Most objects the pool hands out at once (unbounded by default).
        /// </summary>
        public int Capacity { get; private set; }

        public abstract T Get();

        public abstract void Put(T obj);

        object IObjectPool.Get()
        {
            return Get();
        }

        void IObjectPool.Put(object obj)
        {
            Put((T)obj);
        }

        protected abstract T Create();

        protected virtual void OnGet(T obj)
        {
        }

        protected virtual void OnPut(T obj)
        {
        }
    }
}
