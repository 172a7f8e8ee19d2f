/*
 * Pools prefab instances while capping how many are in use at once. Get takes a returned object
 * from the stack first, otherwise creates one, and once InUseObjects reaches Capacity it reclaims
 * the oldest in-use object instead. Objects are activated when handed out and deactivated when
 * returned or reclaimed.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

namespace Blaze.Pooling
{
    public class LoopGameObjectPool : ObjectPool<GameObject>
    {
		#region Fields

			private readonly GameObject mPrefab;

		#endregion

		#region Ctor

				public LoopGameObjectPool(GameObject prefab, int capacity) : base(capacity)
		{
			if (prefab == null)
			{
				throw new ArgumentNullException("prefab");
			}
			this.mPrefab = prefab;
		}

		#endregion

		#region Public methods

		public void Clear()
		{
			foreach (var item in this.AvailiableObjects)
			{
				UnityEngine.Object.Destroy(item);
			}

			foreach (var item in this.InUseObjects)
			{
				UnityEngine.Object.Destroy(item);
			}

			this.AvailiableObjects.Clear();
			this.InUseObjects.Clear();
		}

		public override GameObject Get()
		{
			GameObject obj = null;
			if (this.AvailiableObjects.Count != 0)
			{
				obj = this.AvailiableObjects.Pop();
			}
			else
			{
				// Example: with capacity 3, three in use and none returned, the first object
				// handed out is taken from its holder, run through OnPut and then OnGet, and
				// returned again.
				if (this.InUseObjects.Count == Capacity)
				{
					obj = this.InUseObjects[0];
					this.InUseObjects.RemoveAt(0);
					OnPut(obj);
				}
				else
				{
					obj = Create();
				}
			}
			this.OnGet(obj);
			this.InUseObjects.Add(obj);
			return obj;
		}

		public override void Put(GameObject obj)
		{
			// Skipping objects already on the stack keeps one object from being pushed twice and
			// later handed to two callers.
			if (this.AvailiableObjects.Contains(obj))
			{
				return;
			}
			this.InUseObjects.Remove(obj);
			this.OnPut(obj);
			this.AvailiableObjects.Push(obj);
		}

		public void RecycleAll()
		{
			while (this.InUseObjects.Count > 0)
			{
				var obj = this.InUseObjects[0];
				// Put removes the object from InUseObjects, so index 0 moves on each pass and the
				// loop ends.
				Put(obj);
			}
		}

		#endregion

		#region Protected methods

		protected override GameObject Create()
		{
			return UnityEngine.Object.Instantiate(this.mPrefab);
		}

		protected override void OnGet(GameObject obj)
		{
			base.OnGet(obj);
			obj.SetActive(true);
		}

		protected override void OnPut(GameObject obj)
		{
			base.OnPut(obj);
			obj.SetActive(false);
		}
		#endregion
	}
}
