/*
 * Adapts a LoopGameObjectPool into a pool of components of type T: Get takes a GameObject from the
 * loop pool and returns its T, and Put hands that component's GameObject back.
 */
using UnityEngine;

namespace Blaze.Pooling
{
	public class ComponentPool<T>: IObjectPool<T> where T : UnityEngine.Component
	{
	    private readonly LoopGameObjectPool mPool;

	    #region IObjectPool Impl

	        object IObjectPool.Get()
	        {
	            return this.Get();
	        }

	    #endregion

	    /// <summary>
	    /// Takes the component that the untyped Get hands out.
	    /// </summary>
	    public void Put(object obj)
		{
            this.Put((T)obj);
		}

        public T Get()
        {
            // GetComponent yields null when the pooled prefab lacks a T, so the prefab must carry
            // one.
            return this.mPool.Get().GetComponent<T>();
        }

        public void Put(T obj)
        {
            this.mPool.Put(obj.gameObject);
        }

        public ComponentPool(LoopGameObjectPool pool)
        {
            this.mPool = pool;
        }
	}

}
