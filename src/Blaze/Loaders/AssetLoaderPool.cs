/*
 * Caches loaders by type and URI so that repeated requests share one instance. Get returns the
 * cached loader, reviving it if it was queued for disposal, or builds one through its
 * parameterless constructor. Put hands a loader back and queues it once it reports ready for
 * disposal. The singleton's Update drains that queue at most once per CleanupInterval seconds,
 * removing each loader from the cache and disposing it. Create builds loaders that are never
 * cached, and UnloadAll disposes every cached loader at once and clears all state.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;
using Blaze.Logging;
using UnityEngine;

namespace Blaze.Loaders
{
	[Singleton]
	public class AssetLoaderPool : MonoBehaviour
	{
		private class AssetLoaderCache : Dictionary<string, AssetLoaderBase>
		{
			private readonly ConstructorInfo mConstructor;

			public AssetLoaderCache(Type assetLoaderType)
			{
				// Only a public parameterless constructor qualifies; without one, the first Get
				// for that type throws ArgumentException.
				mConstructor = assetLoaderType.GetConstructor(Type.EmptyTypes);
				if (mConstructor == null)
				{
					throw new ArgumentException("assetLoaderType");
				}
			}

			public AssetLoaderBase CreateLoader(string uri)
			{
				var loader = (AssetLoaderBase)mConstructor.Invoke(null);
				// Stored under the URI before CreateFromPool runs.
				this[uri] = loader;
				loader.CreateFromPool(uri);
				return loader;
			}
		}


		private static readonly Log mLog = LogManager.GetLogger(typeof(AssetLoaderPool));

		/// <summary>
		/// 清理间隔,单位秒
		/// </summary>
		public static float CleanupInterval { get; set; } = 10f;

		private static readonly Dictionary<Type, AssetLoaderCache> mCachedLoaders
			= new Dictionary<Type, AssetLoaderCache>();

		private static readonly HashSet<AssetLoaderBase> mPendingDisposeLoaders = new HashSet<AssetLoaderBase>();
		private static readonly Stopwatch mCleanupStopwatch = new Stopwatch();
		private static readonly List<AssetLoaderBase> mDisposingLoaders = new List<AssetLoaderBase>();
		private static AssetLoaderPool mInstance;
		private static bool mIsInitialized;
		private static float mLastCleanupTime = -1f;

		/// <summary>
		/// 立即清理
		/// </summary>
		public static void CleanupAll()
		{
			const int cleanupLimit = 10;
			var cleanupCount = 0;
			// Loops because disposing can queue more loaders; a batch loader's OnDispose, for
			// example, Puts its sub-loaders. After 10 rounds it gives up and warns.
			while (mPendingDisposeLoaders.Count > 0 && cleanupCount++ < cleanupLimit)
			{
				cleanup();
			}

			if (mPendingDisposeLoaders.Count > 0)
			{
				mLog.Warn("[AssetLoaderPool]清理资源异常");
			}
		}

		public static AssetLoaderBase Create(Type type, string uri)
		{
			var loader = (AssetLoaderBase)Activator.CreateInstance(type);
			loader.CreateFromPool(uri);
			if (Application.isEditor)
			{
				AssetLoaderTracer.Trace(loader);
			}
			return loader;
		}

		public static T Create<T>(string uri) where T : AssetLoaderBase, new()
		{
			var loader = new T();
			loader.CreateFromPool(uri);
			if (Application.isEditor)
			{
				AssetLoaderTracer.Trace(loader);
			}
			return loader;
		}

		public static AssetLoaderBase Get(Type type, string uri)
		{
			if (type == null)
				throw new ArgumentNullException("type");
			if (uri == null)
				throw new ArgumentNullException("uri");

			var cache = getCache(type);
			AssetLoaderBase loader;
			if (cache.TryGetValue(uri, out loader))
			{
				// Remove is true only if the loader was queued, so only those are revived; every
				// hit then goes through GetFromPool.
				if (mPendingDisposeLoaders.Remove(loader))
				{
					loader.Resurrect();
				}
				loader.GetFromPool();

				return loader;
			}

			loader = cache.CreateLoader(uri);
			if (Application.isEditor)
			{
				AssetLoaderTracer.Trace(loader);
			}
			return loader;
		}

		public static T Get<T>(string uri) where T : AssetLoaderBase, new()
		{
			return (T)Get(typeof(T), uri);
		}

		[RuntimeInitializeOnLoadMethodAttribute]
		public static void Initialize()
		{
			if (mIsInitialized)
			{
				return;
			}

			// The attribute runs this on load; the flag makes later calls no-ops.
			mInstance = Singleton.Get<AssetLoaderPool>();
			mIsInitialized = true;
		}

		public static void Put(AssetLoaderBase loader)
		{
			// Null, already disposed and shutdown cases do nothing, so a loader is never queued
			// twice after disposal.
			if (loader == null || loader.IsDisposed)
			{
				return;
			}

			if (BlazeEngine.IsShuttingDown)
			{
				return;
			}

			loader.ReturnToPool();
			if (loader.IsReadyForDisposal)
			{
				mPendingDisposeLoaders.Add(loader);
			}
		}

		public static void UnloadAll()
		{
			mLog.Info("[AssetLoaderPool]卸载所有资源加载器");

			mCleanupStopwatch.Reset();
			mCleanupStopwatch.Start();
			foreach (var loaders in mCachedLoaders.Values)
			{
				foreach (var pair in loaders)
				{
					pair.Value.Dispose(true);
				}
			}
			mCachedLoaders.Clear();
			mDisposingLoaders.Clear();
			mPendingDisposeLoaders.Clear();
			mLog.Info(string.Format("[AssetLoaderPool]耗时:{0}ms", mCleanupStopwatch.ElapsedMilliseconds));
		}

		private static void cleanup()
		{
			mCleanupStopwatch.Reset();
			mCleanupStopwatch.Start();

			// Works on a snapshot, since Dispose can call Put and add to the pending set mid-loop;
			// such loaders wait for the next round.
			mDisposingLoaders.Clear();
			foreach (var loader in mPendingDisposeLoaders)
			{
				mDisposingLoaders.Add(loader);
			}
			mPendingDisposeLoaders.Clear();

			foreach (var loader in mDisposingLoaders)
			{
				removeFromCache(loader);
				loader.Dispose(false);
			}

			// Warns when one pass exceeds a 60 fps frame, about 16.7 ms.
			if (mCleanupStopwatch.ElapsedMilliseconds > 1000f / 60f)
			{
				mLog.Warn(string.Format("[AssetLoaderPool]清理消耗时间过长 -> {0}ms", mCleanupStopwatch.ElapsedMilliseconds));
			}
			mCleanupStopwatch.Stop();
		}

		private static AssetLoaderCache getCache(Type type)
		{
			AssetLoaderCache cache;

			if (mCachedLoaders.TryGetValue(type, out cache))
			{
				return cache;
			}

			cache = new AssetLoaderCache(type);
			mCachedLoaders[type] = cache;
			return cache;
		}

		private static bool removeFromCache(AssetLoaderBase loader)
		{
			if (loader == null)
			{
				return false;
			}

			var type = loader.GetType();
			AssetLoaderCache loaders;
			// A loader made with Create shares its key with a cached one but is not that loader.
			AssetLoaderBase cached;
			return mCachedLoaders.TryGetValue(type, out loaders) && loaders.TryGetValue(loader.Uri, out cached)
				&& cached == loader && loaders.Remove(loader.Uri);
		}

		private void Update()
		{
			// Starts at -1 so the first Update cleans at once; with an interval of 10, a pass at
			// t=3 means the next one runs at t>=13.
			if (mLastCleanupTime < 0 || Time.time - mLastCleanupTime >= CleanupInterval)
			{
				cleanup();
				mLastCleanupTime = Time.time;
			}
		}
	}
}
