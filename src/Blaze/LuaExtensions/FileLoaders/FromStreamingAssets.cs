/*
 * Loads Lua source from StreamingAssets, optionally under a root folder, trying "<name>.lua" and
 * then "<name>/init.lua". The name is used as given, with no conversion of dots to slashes. The
 * ref name is replaced by whichever path returned non-empty data.
 */
using UnityEngine;
using UnityEngine.Networking;

namespace Blaze.LuaExtensions.FileLoaders {
    public class FromStreamingAssets {
        public FromStreamingAssets(string rootPath = null) {
            mRootPath = rootPath;
        }

        public byte[] ReadFile(ref string filePath) {
            return loadFromStreamingAssets(ref filePath);
        }

        private byte[] loadFromStreamingAssets(ref string filePath) {
            var path = string.IsNullOrEmpty(mRootPath)
                ? $"{filePath}.lua"
                : $"{mRootPath}/{filePath}.lua";
            
            var data = StreamingAssets.Load(path);
            if (data != null && data.Length > 0) {
                filePath = path;
                return data;
            }

            // Reached when the first load gave null or zero bytes; filePath is still the caller's
            // name here, because it changes only on success.
            path = string.IsNullOrEmpty(mRootPath)
                ? $"{filePath}/init.lua"
                : $"{mRootPath}/{filePath}/init.lua";
            data = StreamingAssets.Load(path);
            if (data != null && data.Length > 0) {
                filePath = path;
            }

            // When neither path has data, this can be null or an empty array, and filePath is left
            // unchanged.
            return data;
        }

        private readonly string mRootPath;
    }
}
