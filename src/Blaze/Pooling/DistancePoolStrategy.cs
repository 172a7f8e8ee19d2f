/*
 * Keeps pooled objects active but moves them: Get resets the local position to the origin, Put
 * sends them to Far.
 */
using UnityEngine;

namespace Blaze.Pooling
{
	public class DistancePoolStrategy : PoolStrategy
	{
		public override void OnGet(PoolObject obj)
		{
			obj.gameObject.transform.localPosition = Vector3.zero;
		}

		public override void OnPut(PoolObject obj, GameObjectPool pool)
		{
			obj.gameObject.transform.localPosition = Far;
		}

		#region Static Variables

			public static Vector3 Far = new Vector3(0,0,50000);

		#endregion
	}
}
