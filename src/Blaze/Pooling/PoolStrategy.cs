/*
 * Base for strategies added as components; PoolObject finds one with GetComponent and otherwise
 * falls back to DefaultPoolStrategy.
 */
using UnityEngine;

namespace Blaze.Pooling
{
	public abstract class PoolStrategy : MonoBehaviour, IPoolStrategy
	{
	    public abstract void OnGet(PoolObject obj);

	    public abstract void OnPut(PoolObject obj, GameObjectPool pool);
	}
}
