using System.Collections.Generic;
using UnityEngine;

namespace Blaze.Pooling
{
    /// <summary>
    /// Manager the object pools by identifying then with integer ids.
    /// </summary>
    [Singleton]
    public class GameObjectPoolManager: MonoBehaviour
    {
        #region Static variables

                /// <summary>
                /// Cached once found. Unity's == on a destroyed instance triggers a fresh lookup.
                /// </summary>
                private static GameObjectPoolManager mInstance;
                public static GameObjectPoolManager Instance
                {
                    get
                    {
                        if (mInstance == null)
                        {
                            mInstance = Singleton.Get<GameObjectPoolManager>();
                        }
                        
                        return mInstance;
                    }
                }

        #endregion

		#region Fields

			/// <summary>
			/// Pools keyed by id. PoolObject.PoolId must match a key for Put to route an object
			/// back.
			/// </summary>
			private readonly Dictionary<int, GameObjectPool> mPools = new Dictionary<int, GameObjectPool>();

		#endregion

		#region Public methods

        /// <summary>
        /// Clear the pool element count.
        /// </summary>
        /// <param name="poolId">If of pool.</param>
        public void Clear(int poolId)
        {
            GameObjectPool pool;
            if (this.mPools.TryGetValue(poolId, out pool))
            {
                pool.Clear();
            }
        }

        /// <summary>
        /// Clear all object pools.
        /// </summary>
        public void ClearAll()
        {
            foreach ( var item in this.mPools )
            {
                item.Value.Clear();
            }
        }


        /// <summary>
        /// Create a GameObject pool.
        /// </summary>
        /// <param name="poolId">Pool ID.</param>
        /// <param name="prefab">Prefab.</param>
        /// <param name="initialSize">Initial size.</param>
        public GameObjectPool Create(int poolId, UnityEngine.Object prefab, int initialSize, bool autoActive = true)
        {
            // Always uses Increment inflation, and the manager's transform becomes the parent of
            // the pool root.
            GameObjectPool pool = new GameObjectPool(poolId, prefab, this.transform, initialSize, PoolInflationType.Increment);
            // Any pool already stored under poolId is replaced. It is not disposed here.
            this.mPools[poolId] = pool;
            return pool;
        }

        /// <summary>
        /// Deletes the specified pool.
        /// </summary>
        /// <param name="poolId">If of pool.</param>
        public void DeletePool(int poolId)
        {
            GameObjectPool pool;
            if (this.mPools.TryGetValue(poolId, out pool))
            {
                // Removed from the map before Dispose, so lookups made during disposal no longer
                // find it.
                this.mPools.Remove(poolId);
                pool.Dispose();
            }
        }


        /// <summary>
        /// Gets an object from the specified pool.
        /// </summary>
        /// <returns>The object from the pool.</returns>
        /// <param name="poolId">Pool ID.</param>
        /// If no object is available, null is returned.
        public GameObject Get(int poolId)
        {
            GameObjectPool pool;
            if (!this.mPools.TryGetValue(poolId, out pool))
            {
                // Unknown ids return null instead of throwing.
                return null;
            }
            return pool.Get();
        }


        /// <summary>
        /// Get the pool by ID.
        /// </summary>
        /// <returns>The pool.</returns>
        /// <param name="poolId">Pool ID.</param>
        public GameObjectPool GetPool(int poolId)
        {
            GameObjectPool pool;
            if (!this.mPools.TryGetValue(poolId, out pool))
            {
                return null;
            }
            return pool;
        }

        /// <summary>
        /// Returns the passed in object to it's original pool.
        /// </summary>
        /// <param name="obj">Object.</param>
        public void Put(GameObject obj)
        {
            // obj must carry a PoolObject, or po.PoolId throws NullReferenceException.
            var po = obj.GetComponent<PoolObject>();
            GameObjectPool pool;
            if (this.mPools.TryGetValue(po.PoolId, out pool))
            {
                pool.Put(po.gameObject);
            }
            else
            {
                // The object is left untouched when no pool matches its id.
                Debug.LogWarning("No pool available with name: " + po.PoolId, obj);
            }
        }
		#endregion
    }
}
