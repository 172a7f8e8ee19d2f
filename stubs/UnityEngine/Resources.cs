// Stand-in for UnityEngine.Resources (Unity engine, not available here): loads assets from a Resources folder the host sets.
using System.IO;

namespace UnityEngine
{
    public static partial class Resources
    {
        /// <summary>Stand-in only: the folder that plays the part of the project's Resources folders; null means none.</summary>
        public static string Folder;

        private static readonly string[] mTextExtensions = { "", ".txt", ".json", ".bytes" };

        /// <summary>
        /// A TextAsset is read from Folder/path, trying no extension, then ".txt", ".json" and
        /// ".bytes". Returns null when nothing matches.
        /// </summary>
        public static T Load<T>(string path) where T : Object
        {
            if (string.IsNullOrEmpty(Folder) || !typeof(T).IsAssignableFrom(typeof(TextAsset)))
            {
                return null;
            }
            foreach (var extension in mTextExtensions)
            {
                var file = Path.Combine(Folder, path + extension);
                if (File.Exists(file))
                {
                    var asset = new TextAsset(File.ReadAllBytes(file));
                    asset.name = Path.GetFileNameWithoutExtension(path);
                    return asset as T;
                }
            }
            return null;
        }

        /// <summary>Nothing is cached by Load, so there is nothing to release.</summary>
        public static void UnloadUnusedAssets()
        {
        }
    }
}
