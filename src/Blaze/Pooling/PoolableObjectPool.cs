/*
 * Unbounded pool of plain objects: Get reuses one from the stack or builds one with new T(), and
 * each object's own OnGet and OnPut hooks run on the way out and back.
 */
namespace Blaze.Pooling
{
	public class PoolableObjectPool<T> : ObjectPool<T> where T : class, IPoolable, new()
	{
		public override T Get()
		{
			T obj = null;
			if (AvailiableObjects.Count != 0)
			{
				obj = AvailiableObjects.Pop();
			}
			else
			{
				obj = Create();
			}
			OnGet(obj);
			return obj;
		}

		public override void Put(T obj)
		{
			OnPut(obj);
			AvailiableObjects.Push(obj);
		}

		protected override T Create()
		{
			return new T();
		}

		protected override void OnGet(T obj)
		{
			obj.OnGet();
		}

		protected override void OnPut(T obj)
		{
			obj.OnPut();
		}
	}
}
