/*
 * Declares loader contracts: callback delegates, a manifest repository, a string-based asset
 * locator and a sync or async load mode.
 */
using System;
using UnityEngine;
using Random = System.Random;

namespace Blaze.Loaders
{
    #region Definations

    public delegate void AssetLoaderCallback( AssetLoaderBase loader );

    /// <summary>
    /// Contravariant, so a handler taking AssetLoaderBase fits any AssetLoaderCallback&lt;T&gt;.
    /// </summary>
    public delegate void AssetLoaderCallback<in T>( T loader ) where T : AssetLoaderBase;
    
    #endregion

    public interface IAssetBundleManifestRepository
    {
        AssetBundleManifest Get( string uri );

        void Invalidate();
    }

    public interface IAssetLocator
    {
        string Locate( string assetIdentity );
    }

    public enum LoadAssetMode
    {
        Sync = 0,
        Async = 1,
    }
}
