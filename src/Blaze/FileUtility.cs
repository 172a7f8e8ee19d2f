using System.IO;

namespace Blaze
{
    public static class FileUtility
    {
        /// <summary>
        /// Creates the directory and any missing parents; an existing directory is left as it is.
        /// </summary>
        public static void EnsureDirectory(string directory)
        {
            Directory.CreateDirectory(directory);
        }
    }
}
