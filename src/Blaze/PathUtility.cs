using UnityEngine;

namespace Blaze
{
    /// <summary>
    /// Paths under the persistent-data folder, always with '/' separators.
    /// </summary>
    public static class PathUtility
    {
        /// <summary>
        /// Read on every access, so a host that changes Application.persistentDataPath is followed.
        /// </summary>
        public static string PersistentDataPath
        {
            get { return FormatSeperator(Application.persistentDataPath); }
        }

        /// <summary>
        /// For example "app.config" gives "&lt;persistentDataPath&gt;/app.config".
        /// </summary>
        public static string GetPersistentDataPath(string relativePath)
        {
            return PersistentDataPath + "/" + relativePath;
        }

        /// <summary>
        /// Turns every '\' into '/', e.g. "a\b\c" gives "a/b/c".
        /// </summary>
        public static string FormatSeperator(string path)
        {
            return path.Replace('\\', '/');
        }
    }
}
