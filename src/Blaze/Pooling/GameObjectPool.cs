using System.Collections.Generic;
using UnityEngine;
using System;

namespace Blaze.Pooling
{
    /// <summary>
    /// Pools objects of a specified prefab. No limit is enforced, but the configured inflation behavior is followes as needed.
    /// </summary>
    public class GameObjectPool : ObjectPool<GameObject>, IDisposable
    {
		#region Constants

			private readonly Stack<PoolObject> mAvailableObjects = new Stack<PoolObject>();

		#endregion

		#region Fields

			private readonly PoolInflationType mInflationType;

			private int mInUseCount;

			/// <summary>
			/// The prefab that we are pooling.
			/// </summary>
			private UnityEngine.Object mPrefab;

			/// <summary>
			/// Parent object for all pooled items.
			/// </summary>
			private readonly GameObject mRootObject;

		#endregion

		#region Properties

			public int Id { get; }

			public Transform Root { get; }

		#endregion

		#region Public methods

        /// <param name="type">Whether to increment the pool by one when no objects are available or to double its size.</param>
		public GameObjectPool(int id, UnityEngine.Object prefab, Transform poolRoot, int initialCount, PoolInflationType type)
        {
            // The prefab must be a GameObject, or the cast in Create throws InvalidCastException.
            mPrefab = prefab;
			Id = id;
            mInflationType = type;

			mRootObject = new GameObject(prefab.name);
            mRootObject.SetActive(false);

			Root = mRootObject.transform;
            Root.SetParent(poolRoot.transform, false);

            // At least one object is always created, even for an initialCount of zero or less.
            populatePool(Mathf.Max(initialCount, 1));
        }

        /// <summary>
        /// Destroys only the available objects. Objects in use are left alone and mInUseCount is
        /// not reset.
        /// </summary>
        public void Clear()
        {
            while (mAvailableObjects.Count > 0)
            {
                var po = mAvailableObjects.Pop();
                // Unity's == reports true for objects that are already destroyed, which skips
                // them.
                if (po.gameObject != null)
                {
                    UnityEngine.Object.Destroy(po.gameObject);
                }
            }
        }

        public override GameObject Get()
        {
            return this.getNextAvailableObject();
        }

        /// <summary>
        /// obj must carry a PoolObject, or returnObjectToPool throws NullReferenceException. PoolId
        /// is not checked against this pool.
        /// </summary>
        public override void Put(GameObject obj)
        {
            PoolObject po = obj.GetComponent<PoolObject>();
            this.returnObjectToPool(po);
        }

        public void Dispose()
        {
            Clear();

            this.mPrefab = null;
			// Destroying the root also destroys any object still parented under it.
			UnityEngine.Object.Destroy(this.mRootObject);
        }

		#endregion

		#region Protected methods

        protected override GameObject Create()
        {
            GameObject go = (GameObject)UnityEngine.Object.Instantiate(this.mPrefab);
            PoolObject poolObject = go.GetComponent<PoolObject>();
            if (poolObject == null)
            {
                poolObject = go.AddComponent<PoolObject>();
            }
            poolObject.PoolId = this.Id;

            return go;
        }

		#endregion

		#region Private methods

        private GameObject getNextAvailableObject()
        {
            PoolObject availableObject = null;
            // The returned object stays parented under the inactive Root, so the caller has to
            // reparent it for it to show.
            if (this.mAvailableObjects.Count > 0)
            {
                availableObject = this.mAvailableObjects.Pop();
            }
            else
            {
                int count = 0;
                if (this.mInflationType == PoolInflationType.Increment)
                {
                    count = 1;
                }
                else if (this.mInflationType == PoolInflationType.Double)
                {
                    // Add together the number currently available and the number currently in use, so that we know how many 
                    // objects we need to grow by to fill the pool up to 100%
                    count = this.mAvailableObjects.Count + Mathf.Max(mInUseCount, 0);
                }


                // Any other inflation type leaves count at 0, so Get returns null.
                if (count > 0)
                {
                    this.populatePool(count);
                    availableObject = this.mAvailableObjects.Pop();
                }
            }

            GameObject result = null;
            if (availableObject != null)
            {
                mInUseCount++;

                availableObject.OnGet();

                result = availableObject.gameObject;
            }

            return result;
        }

        private void populatePool(int initialCount)
        {
            for (int i=0; i<initialCount; i++)
            {
                GameObject go = this.Create();
                PoolObject po = go.GetComponent<PoolObject>();
                this.put(po);
            }
        }

        private void put(PoolObject po)
        {
            // The strategy runs before the push and the reparent. worldPositionStays=false keeps
            // the local position a strategy set.
            po.OnPut(this);
            this.mAvailableObjects.Push(po);
            po.transform.SetParent(this.mRootObject.transform, false);
        }

        private void returnObjectToPool(PoolObject poolObject)
        {
            // only return it back to the pool if it isn't already
            if (!poolObject.IsPooled)
            {
				mInUseCount--;
                this.put(poolObject);
            }
        }

		#endregion
    }

}
