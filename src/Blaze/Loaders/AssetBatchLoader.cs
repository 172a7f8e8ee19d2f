/*
 * Loads several URIs as one job. On start it takes one pooled AssetLoader per URI and runs each in
 * the batch's own mode. It then gathers their results into Results in URI order: sync mode checks
 * them at once, and async mode polls them from a coroutine. The first failing sub-loader finishes
 * the batch with its error and a null result. Disposal hands every sub-loader back to the pool.
 */
using System;
using System.Collections;
using Blaze.Logging;

namespace Blaze.Loaders
{
	public sealed class AssetBatchLoader : AssetLoaderBase
	{
		private static readonly Log mLog = LogManager.GetLogger(typeof(AssetBatchLoader));

		/// <summary>
		/// Increments on each call, so batches get distinct pool keys such as "batch_1" and
		/// "batch_2" and never share a cached loader, even for identical URI lists.
		/// </summary>
		private static int mCounter = 1;

		private float mProgress;

		private AssetLoader[] mSubLoaders;

		private string[] mSubUris;


		public object[] Results { get; private set; }

		public override float Progress
		{
			get { return mProgress; }
		}


		public static AssetBatchLoader GetFromPool(string[] subUris)
		{
			var loader = AssetLoaderPool.Get<AssetBatchLoader>(string.Format("batch_{0}", mCounter++));
			loader.mSubUris = subUris;
			// Only sized here; the slots are filled in OnStart, so before a start they hold nulls,
			// which Put ignores.
			loader.mSubLoaders = new AssetLoader[subUris.Length];
			loader.Results = new object[subUris.Length];
			return loader;
		}

		protected override void OnDispose()
		{
			for (var i = 0; i < mSubLoaders.Length; i++)
			{
				AssetLoaderPool.Put(mSubLoaders[i]);
			}
			mSubLoaders = null;
			mSubUris = null;
			Results = null;

			base.OnDispose();
		}

		protected override void OnStart()
		{
			for (var i = 0; i < mSubUris.Length; i++)
			{
				var subLoader = AssetLoaderPool.Get<AssetLoader>(mSubUris[i]);
				mSubLoaders[i] = subLoader;

				// The mode is copied before Start so that a sync batch drives sync sub-loaders and
				// can read their results right away.
				subLoader.Mode = Mode;
				subLoader.Start();
			}

			switch (Mode)
			{
				case LoadAssetMode.Sync:
					for (var i = 0; i < mSubLoaders.Length; i++)
					{
						var subLoader = mSubLoaders[i];
						// Stops at the first sub-loader not OK; Results entries after it stay
						// unset.
						if (!subLoader.IsOk)
						{
							Finish(subLoader.Error, null);
							return;
						}
						Results[i] = subLoader.Result;
					}
					Finish(null, Results);
					break;
				case LoadAssetMode.Async:
					CoroutineManager.StartNew(run());
					break;
				default:
					throw new NotSupportedException();
			}
		}

		private IEnumerator run()
		{
			while (true)
			{
				var doneCount = 0;
				mProgress = 0;
				for (var i = 0; i < mSubLoaders.Length; i++)
				{
					var subLoader = mSubLoaders[i];
					if (subLoader.IsDone)
					{
						if (subLoader.IsOk)
						{
							// Only sub-loaders that are done and OK add progress.
							mProgress += subLoader.Progress;
							doneCount++;
						}
						else
						{
							Finish(subLoader.Error, null);
							yield break;
						}
					}
				}
				// Averages over all sub-loaders, so with 4 of them and one done at 1.0, progress
				// is 0.25.
				mProgress /= mSubLoaders.Length;
				if (doneCount == mSubLoaders.Length)
					break;
				// Waits one frame before polling again.
				yield return null;
			}

			for (var i = 0; i < mSubLoaders.Length; i++)
			{
				Results[i] = mSubLoaders[i].Result;
			}
			Finish(null, Results);
		}
	}
}
