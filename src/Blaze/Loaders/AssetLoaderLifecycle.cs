/*
 * Ties pooled loaders to a GameObject's lifetime: every loader added as a target is handed back to
 * AssetLoaderPool when this component is destroyed.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Blaze.Loaders
{
	public class AssetLoaderLifecycle : MonoBehaviour
	{
		private readonly HashSet<AssetLoaderBase> mAssetLoaders = new HashSet<AssetLoaderBase>();

		public void AddTarget(AssetLoaderBase loader)
		{
			mAssetLoaders.Add(loader);
		}

		public void RemoveTarget(AssetLoaderBase loader)
		{
			mAssetLoaders.Remove(loader);
		}

		private void OnDestroy()
		{
			foreach (var assetLoader in mAssetLoaders)
			{
				AssetLoaderPool.Put(assetLoader);
			}
		}
	}
}
