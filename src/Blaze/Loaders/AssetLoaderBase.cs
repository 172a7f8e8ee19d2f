using System;

namespace Blaze.Loaders
{
	/// <summary>
	/// A pooled, reference-counted load of one URI. AssetLoaderPool creates it (CreateFromPool, one
	/// reference), hands it out again (GetFromPool), takes references back (ReturnToPool) and
	/// disposes it once no reference is left. Start runs OnStart once; a Sync load finishes inside
	/// Start, an Async one later through Finish.
	/// </summary>
	public abstract class AssetLoaderBase
	{
		private bool mIsStarted;

		public string Uri { get; private set; }

		public LoadAssetMode Mode { get; set; } = LoadAssetMode.Async;

		public bool IsDone { get; private set; }

		public bool IsOk
		{
			get { return IsDone && Error == null; }
		}

		public string Error { get; private set; }

		public object Result { get; private set; }

		public virtual float Progress
		{
			get { return IsDone ? 1f : 0f; }
		}

		public int RefCount { get; private set; }

		public bool IsDisposed { get; private set; }

		/// <summary>
		/// No reference is left, so the pool may dispose it.
		/// </summary>
		public bool IsReadyForDisposal
		{
			get { return RefCount <= 0; }
		}

		/// <summary>
		/// Raised once when the load finishes (at once for a listener added after that).
		/// </summary>
		public event AssetLoaderCallback Completed
		{
			add
			{
				if (IsDone)
					value(this);
				else
					mCompleted += value;
			}
			remove { mCompleted -= value; }
		}

		private AssetLoaderCallback mCompleted;

		public void Start()
		{
			if (mIsStarted)
			{
				return;
			}
			mIsStarted = true;
			try
			{
				OnStart();
			}
			catch (Exception e)
			{
				Finish(e.Message, null);
			}
		}

		public void CreateFromPool(string uri)
		{
			Uri = uri;
			RefCount = 1;
			IsDisposed = false;
		}

		public void GetFromPool()
		{
			RefCount++;
		}

		public void ReturnToPool()
		{
			RefCount--;
		}

		/// <summary>
		/// Taken back from the pending disposals: the loaded result stays and is reused.
		/// </summary>
		public void Resurrect()
		{
			IsDisposed = false;
		}

		public void Dispose(bool force)
		{
			if (IsDisposed)
			{
				return;
			}
			IsDisposed = true;
			OnDispose();
		}

		protected abstract void OnStart();

		protected virtual void OnDispose()
		{
			Result = null;
			mCompleted = null;
		}

		protected void Finish(string error, object result)
		{
			if (IsDone)
			{
				return;
			}
			Error = error;
			Result = error == null ? result : null;
			IsDone = true;
			var completed = mCompleted;
			mCompleted = null;
			if (completed != null)
			{
				completed(this);
			}
		}
	}

	public static class AssetLoaderExtension
	{
		public static T AsSync<T>(this T loader) where T : AssetLoaderBase
		{
			loader.Mode = LoadAssetMode.Sync;
			return loader;
		}

		public static T SetMode<T>(this T loader, LoadAssetMode mode) where T : AssetLoaderBase
		{
			loader.Mode = mode;
			return loader;
		}

		public static T FluentStart<T>(this T loader) where T : AssetLoaderBase
		{
			loader.Start();
			return loader;
		}
	}
}
