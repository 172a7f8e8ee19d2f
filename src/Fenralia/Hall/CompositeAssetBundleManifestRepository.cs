/*
 * Picks the asset bundle manifest for a resource uri. A uri that begins with a dotted package name
 * and a slash uses that package's own manifest, and any other uri uses the hall manifest. Both
 * kinds are loaded synchronously through AssetLoaderPool on first use and stay cached until
 * Invalidate clears them.
 */
using Blaze;
using Blaze.Loaders;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;
using Blaze.FileSystems;
using Blaze.Logging;

namespace Fenralia.Hall
{
    public class CompositeAssetBundleManifestRepository : IAssetBundleManifestRepository
    {
        private static readonly Log mLog = LogManager.GetLogger(typeof(CompositeAssetBundleManifestRepository));
        /// <summary>
        /// Matches a leading package of two or more dot-separated word segments followed by '/'.
        /// For example, "games.chess/ui/board" gives the package "games.chess", while a single
        /// segment such as "ui/board" does not match and falls to the hall manifest.
        /// </summary>
        private static readonly Regex mRegex = new Regex(@"^(?<package>(\w+\.)+\w+)/");
        private readonly Dictionary<string, AssetBundleManifest> mPackageManifests = new Dictionary<string, AssetBundleManifest>();
        private AssetBundleManifest mHallManifest;

        public AssetBundleManifest Get(string uri)
        {
            var m = mRegex.Match(uri);
            if (!m.Success)
            {
                return getHallManifest();
            }

            var package = m.Result("${package}");
            var manifest = getPackageManifest(package);
            if (manifest != null)
            {
                return manifest;
            }

            // When a package matches but its manifest cannot be loaded, an error is logged and
            // null is returned; there is no fallback to the hall manifest.
            mLog.ErrorFormat("[CompositeAssetBundleManifestRepository]找不到{0}的资源清单。资源uri={1}", package, uri);
            return null;
        }

        public void Invalidate()
        {
            mHallManifest = null;
            mPackageManifests.Clear();
        }

        public void Invalidate(string package)
        {
            // Drops only this package's cached manifest so that the next Get reloads it; the hall
            // manifest stays cached.
            mPackageManifests.Remove(package);
        }

        private AssetBundleManifest getHallManifest()
        {
            if (mHallManifest == null)
            {
                // The loader runs synchronously, so the manifest is ready right after FluentStart
                // and the loader can go back to the pool at once. If the result is null, the field
                // stays null and the next call loads again.
                var loader = AssetLoaderPool.Get<AssetBundleManifestLoader>(AssetBundleManifestRepository.ManifestFileName).AsSync().FluentStart();
                var manifest = loader.Manifest;
                AssetLoaderPool.Put(loader);
                mHallManifest = manifest;
            }
            return mHallManifest;
        }

        private AssetBundleManifest getPackageManifest(string package)
        {
            AssetBundleManifest manifest;
            if (mPackageManifests.TryGetValue(package, out manifest))
            {
                return manifest;
            }

            // The package manifest is found under "<package>/" followed by the standard manifest
            // file name.
            var loader = AssetLoaderPool
                .Get<AssetBundleManifestLoader>(package + "/" + AssetBundleManifestRepository.ManifestFileName)
                .AsSync()
                .FluentStart();
            manifest = loader.Manifest;
            AssetLoaderPool.Put(loader);

            // Failed loads are not cached, so a later Get tries again.
            if (manifest == null)
            {
                return null;
            }

            mPackageManifests.Add(package, manifest);
            return manifest;
        }
    }
}
