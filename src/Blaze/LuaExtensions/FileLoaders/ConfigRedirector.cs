/*
 * Handles module names that begin with "configs.": the prefix is stripped and the rest is passed
 * to a FromDirectory loader. Null is returned for any other name, or when that loader finds
 * nothing.
 */
namespace Blaze.LuaExtensions.FileLoaders
{
    /// <summary>
    /// 查找configs文件夹下的lua/json脚本。
    /// </summary>
    public class ConfigRedirector
    {
        public ConfigRedirector(string rootPath)
        {
            mInternalLoader = new FromDirectory(rootPath);
        }

        public byte[] ReadFile(ref string filePath)
        {
            if (!filePath.StartsWith("configs.")) {
                return null;
            }

            var path = filePath.Substring("configs.".Length);
            var data = mInternalLoader.ReadFile(ref path);
            if (data == null) {
                return null;
            }
            // filePath is rewritten only on success, so after a miss the caller still holds its
            // original name.
            filePath = path;
            return data;
        }

        private readonly FromDirectory mInternalLoader;
    }
}
