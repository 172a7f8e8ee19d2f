/*
 * Per-object hooks on get and on put; put also receives the pool.
 */
using Blaze.Loaders;
using UnityEngine;

namespace Blaze.Pooling
{
    public interface IPoolStrategy
    {
        void OnGet( PoolObject obj );

        void OnPut( PoolObject obj , GameObjectPool pool );
    }
}
