/*
 * Loads one asset bundle through the pooled loader base. OnStart first takes a pooled loader for
 * each dependency the manifest lists and starts it. The bundle itself loads only when all
 * dependencies are done. A sync load does this inside Start; an async load does it in a coroutine
 * that polls every frame. Disposing the loader unloads the bundle and returns each dependency
 * reference to the pool.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace Blaze.Loaders
{
	/// <summary>
	/// Loads the asset bundle named by Uri from the persistent data path, else from
	/// StreamingAssets; unless IgnoreManifest, the bundles it depends on (from ManifestRepository)
	/// are loaded first and held until this loader is disposed.
	/// </summary>
	public class AssetBundleLoader : AssetLoaderBase
	{
		/// <summary>
		/// Each entry holds one pool reference, released in OnDispose.
		/// </summary>
		private readonly List<AssetBundleLoader> mDependencies = new List<AssetBundleLoader>();

		public static IAssetBundleManifestRepository ManifestRepository { get; set; }

		public bool IgnoreManifest { get; set; }

		public AssetBundle AssetBundle
		{
			get { return Result as AssetBundle; }
		}

		protected override void OnStart()
		{
			if (!IgnoreManifest && ManifestRepository != null)
			{
				var manifest = ManifestRepository.Get(Uri);
				if (manifest != null)
				{
					foreach (var name in manifest.GetAllDependencies(Uri))
					{
						// GetAllDependencies already lists indirect dependencies, so dependencies
						// skip their own manifest lookup. They inherit Mode, so a sync load has
						// them finished before finish runs.
						var dependency = AssetLoaderPool.Get<AssetBundleLoader>(name);
						dependency.IgnoreManifest = true;
						dependency.Mode = Mode;
						dependency.Start();
						mDependencies.Add(dependency);
					}
				}
			}
			if (Mode == LoadAssetMode.Sync)
			{
				finish();
			}
			else
			{
				CoroutineManager.StartNew(loadAsync());
			}
		}

		private IEnumerator loadAsync()
		{
			// Waits at least one frame, even when every dependency is already done.
			yield return null;
			while (mDependencies.Exists(d => !d.IsDone))
			{
				yield return null;
			}
			finish();
		}

		private void finish()
		{
			// The first failed dependency's error becomes this loader's error, and the bundle
			// itself is not loaded.
			var failed = mDependencies.Find(d => !d.IsOk);
			if (failed != null)
			{
				Finish(failed.Error, null);
				return;
			}
			var bundle = load(Uri);
			Finish(bundle == null ? "[AssetBundleLoader]cannot load asset bundle " + Uri : null, bundle);
		}

		private static AssetBundle load(string uri)
		{
			// A copy under the persistent data path takes precedence over the StreamingAssets one.
			var path = PathUtility.GetPersistentDataPath(uri);
			if (File.Exists(path))
			{
				return AssetBundle.LoadFromFile(path);
			}
			var bytes = StreamingAssets.Load(uri);
			return bytes == null ? null : AssetBundle.LoadFromMemory(bytes);
		}

		protected override void OnDispose()
		{
			var bundle = AssetBundle;
			if (bundle != null)
			{
				// Passing false unloads the bundle but keeps assets already loaded from it alive.
				bundle.Unload(false);
			}
			foreach (var dependency in mDependencies)
			{
				AssetLoaderPool.Put(dependency);
			}
			mDependencies.Clear();
			base.OnDispose();
		}
	}
}
