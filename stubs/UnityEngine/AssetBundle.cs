// Stand-in for UnityEngine.AssetBundle (Unity engine, not available here): a bundle here is a zip whose entries are its assets, read as TextAsset (bytes) or, for "AssetBundleManifest", as a JSON manifest.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Ionic.Zip;

namespace UnityEngine
{
    public partial class AssetBundle : Object
    {
        private readonly Dictionary<string, byte[]> mEntries = new Dictionary<string, byte[]>(StringComparer.OrdinalIgnoreCase);

        private AssetBundle()
        {
        }

        public static AssetBundle LoadFromFile(string path)
        {
            return File.Exists(path) ? LoadFromMemory(File.ReadAllBytes(path), Path.GetFileName(path)) : null;
        }

        public static AssetBundle LoadFromMemory(byte[] binary)
        {
            return LoadFromMemory(binary, "bundle");
        }

        private static AssetBundle LoadFromMemory(byte[] binary, string name)
        {
            if (binary == null)
                return null;
            var bundle = new AssetBundle { name = name };
            try
            {
                using (var zip = ZipFile.Read(new MemoryStream(binary)))
                {
                    foreach (var entry in zip.Entries.Where(e => !e.IsDirectory))
                    {
                        var ms = new MemoryStream();
                        entry.Extract(ms);
                        bundle.mEntries[entry.FileName] = ms.ToArray();
                    }
                }
            }
            catch (Exception e)
            {
                Debug.LogError("Failed to read data for the AssetBundle '" + name + "': " + e.Message);
                return null;
            }
            return bundle;
        }

        private string find(string assetName)
        {
            if (mEntries.ContainsKey(assetName))
                return assetName;
            return mEntries.Keys.FirstOrDefault(k => string.Equals(Path.GetFileNameWithoutExtension(k), assetName, StringComparison.OrdinalIgnoreCase)
                || string.Equals(Path.GetFileName(k), assetName, StringComparison.OrdinalIgnoreCase));
        }

        public T LoadAsset<T>(string assetName) where T : Object
        {
            return (T)LoadAsset(assetName, typeof(T));
        }

        public Object LoadAsset(string assetName)
        {
            return LoadAsset(assetName, typeof(Object));
        }

        public Object LoadAsset(string assetName, Type type)
        {
            var key = find(assetName);
            if (key == null)
                return null;
            var bytes = mEntries[key];
            Object asset = null;
            // Only AssetBundleManifest and the types that a TextAsset can be assigned to are built
            // from the bytes; any other type, such as Texture2D, gives null in this stub, unlike
            // Unity, which loads it.
            if (type == typeof(AssetBundleManifest))
                asset = AssetBundleManifest.FromJson(bytes);
            else if (type.IsAssignableFrom(typeof(TextAsset)))
                asset = new TextAsset(bytes);
            if (asset != null)
                asset.name = Path.GetFileNameWithoutExtension(key);
            return asset;
        }

        /// <summary>
        /// unloadAllLoadedObjects is ignored here, unlike Unity, which destroys the assets already
        /// loaded from the bundle when it is true.
        /// </summary>
        public void Unload(bool unloadAllLoadedObjects)
        {
            mEntries.Clear();
            mDestroyed = true;
        }
    }
}
