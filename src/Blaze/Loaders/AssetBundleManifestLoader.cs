/*
 * Extracts the AssetBundleManifest asset from the bundle at Uri by running a pooled
 * AssetBundleLoader synchronously with IgnoreManifest set.
 */
using UnityEngine;

namespace Blaze.Loaders
{
	public class AssetBundleManifestLoader : AssetLoaderBase
	{
		public AssetBundleManifest Manifest
		{
			get { return Result as AssetBundleManifest; }
		}

		protected override void OnStart()
		{
			var bundleLoader = AssetLoaderPool.Get<AssetBundleLoader>(Uri);
			bundleLoader.IgnoreManifest = true;
			bundleLoader.AsSync().Start();
			if (!bundleLoader.IsOk)
			{
				AssetLoaderPool.Put(bundleLoader);
				Finish(bundleLoader.Error, null);
				return;
			}

			var bundle = bundleLoader.AssetBundle;
			var manifest = bundle.LoadAsset<AssetBundleManifest>("AssetBundleManifest");
			// Unload(false) releases the bundle but keeps already loaded assets, so the manifest
			// stays usable after this.
			bundle.Unload(false);
			AssetLoaderPool.Put(bundleLoader);
			Finish(null, manifest);
		}
	}
}
