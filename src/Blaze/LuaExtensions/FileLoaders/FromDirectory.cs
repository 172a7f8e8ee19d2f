using System.IO;

namespace Blaze.LuaExtensions.FileLoaders
{
    /// <summary>
    /// Loads Lua modules from a folder on disk: "a.b" is a/b.lua, else a/b/init.lua.
    /// Returns null when neither exists; the chunk name becomes the file's path.
    /// </summary>
    public class FromDirectory
    {
        public FromDirectory(string rootPath)
        {
            mRootPath = rootPath;
        }

        public byte[] ReadFile(ref string filePath)
        {
            var path = Path.Combine(mRootPath, filePath.Replace('.', '/'));
            foreach (var candidate in new[] { path + ".lua", path + "/init.lua" })
            {
                if (File.Exists(candidate))
                {
                    filePath = PathUtility.FormatSeperator(candidate);
                    return File.ReadAllBytes(candidate);
                }
            }
            return null;
        }

        private readonly string mRootPath;
    }
}
