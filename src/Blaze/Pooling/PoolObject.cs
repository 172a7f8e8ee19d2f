using UnityEngine;

namespace Blaze.Pooling
{
	/// <summary>
	/// Pool object.
	/// </summary>
	public class PoolObject : MonoBehaviour
	{
		#region Constants

		/// <summary>
		/// The default pool strategy
		/// </summary>
		static readonly IPoolStrategy mDefaultPoolStrategy = new DefaultPoolStrategy();

		/// <summary>
		/// The strategy.
		/// </summary>
		IPoolStrategy mStrategy = null;

		#endregion

		#region Properties

		/// <summary>
		/// The strategy object.
		/// </summary>
		public IPoolStrategy Strategy
		{
			// Resolved once and cached, so a PoolStrategy component added after the first access
			// is never used.
			get
			{
				if (mStrategy == null)
				{
					mStrategy = this.gameObject.GetComponent<PoolStrategy>();
					// Compared as a Unity object, so the editor's placeholder for a missing component counts as none.
					if ((mStrategy as Object) == null)
					{
						// One shared default instance serves every PoolObject that has no strategy
						// component.
						mStrategy = mDefaultPoolStrategy;
					}
				}
				return mStrategy;
			}
		}

		#endregion

		#region Fields

		/// <summary>
		/// The is pooled.
		/// </summary>
		public bool IsPooled = false;

		/// <summary>
		/// The identifier of pool.
		/// </summary>
		public int PoolId;

		#endregion

		#region Public methods

		/// <summary>
		/// Raises the get event.
		/// </summary>
		public void OnGet()
		{
			// Cleared before the strategy runs, and set only after OnPut's strategy call.
			this.IsPooled = false;
			Strategy.OnGet(this);
		}

		/// <summary>
		/// Raises the put event.
		/// </summary>
		/// <param name="pool">Pool.</param>
		public void OnPut(GameObjectPool pool)
		{
			Strategy.OnPut(this, pool);
			this.IsPooled = true;
		}

		#endregion
	}
}
