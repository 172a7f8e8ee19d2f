using System.Collections;
using UnityEngine;

namespace Blaze.Loaders
{
	/// <summary>
	/// Loads one asset. Uri "dir/name.ext" names the asset "name.ext" in the bundle "dir"
	/// (lower case); an asset outside a bundle, or one its bundle lacks, comes from Resources.
	/// </summary>
	public sealed class AssetLoader : AssetLoaderBase
	{
		private AssetBundleLoader mBundleLoader;

		protected override void OnStart()
		{
			var slash = Uri.LastIndexOf('/');
			if (slash <= 0)
			{
				finishFromResources();
				return;
			}
			mBundleLoader = AssetLoaderPool.Get<AssetBundleLoader>(Uri.Substring(0, slash).ToLower());
			mBundleLoader.Mode = Mode;
			mBundleLoader.Start();
			if (Mode == LoadAssetMode.Sync)
			{
				finish();
			}
			else
			{
				CoroutineManager.StartNew(waitForBundle());
			}
		}

		private IEnumerator waitForBundle()
		{
			while (!mBundleLoader.IsDone)
			{
				yield return null;
			}
			finish();
		}

		private void finish()
		{
			var bundle = mBundleLoader.AssetBundle;
			var asset = bundle == null ? null : bundle.LoadAsset(Uri.Substring(Uri.LastIndexOf('/') + 1));
			if (asset == null)
			{
				finishFromResources();
				return;
			}
			Finish(null, asset);
		}

		private void finishFromResources()
		{
			var dot = Uri.LastIndexOf('.');
			var asset = Resources.Load<Object>(dot > Uri.LastIndexOf('/') ? Uri.Substring(0, dot) : Uri);
			Finish(asset == null ? "[AssetLoader]asset not found: " + Uri : null, asset);
		}

		protected override void OnDispose()
		{
			AssetLoaderPool.Put(mBundleLoader);
			mBundleLoader = null;
			base.OnDispose();
		}
	}
}
