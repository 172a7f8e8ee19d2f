// Stand-in for UnityEngine.AssetBundleManifest (Unity engine, not available here): bundle names and their dependencies, read from JSON {"bundle": ["dependency", ...]}.
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    public partial class AssetBundleManifest : Object
    {
        private Dictionary<string, string[]> mDependencies = new Dictionary<string, string[]>();

        /// <summary>
        /// Unity reads the manifest from the bundle's binary data; this stub reads JSON that maps
        /// each bundle name to its direct dependency names.
        /// </summary>
        internal static AssetBundleManifest FromJson(byte[] json)
        {
            return new AssetBundleManifest { mDependencies = JsonSerializer.Deserialize<Dictionary<string, string[]>>(json) ?? new Dictionary<string, string[]>() };
        }

        public string[] GetDirectDependencies(string assetBundleName)
        {
            return mDependencies.TryGetValue(assetBundleName, out var d) ? d.ToArray() : new string[0];
        }

        public string[] GetAllDependencies(string assetBundleName)
        {
            var result = new List<string>();
            var pending = new Stack<string>(GetDirectDependencies(assetBundleName));
            while (pending.Count > 0)
            {
                var name = pending.Pop();
                if (result.Contains(name) || name == assetBundleName)
                    continue;
                result.Add(name);
                foreach (var d in GetDirectDependencies(name))
                    pending.Push(d);
            }
            return result.ToArray();
        }
    }
}
