/*
 * Pool behaviour that shows objects on Get and hides them on Put by toggling their active state.
 */
namespace Blaze.Pooling
{
	public class DefaultPoolStrategy : IPoolStrategy
	{
		public void OnGet(PoolObject obj)
		{
			obj.gameObject.SetActive(true);
		}

		public void OnPut(PoolObject obj, GameObjectPool pool)
		{
			obj.gameObject.SetActive(false);
		}
	}
}
