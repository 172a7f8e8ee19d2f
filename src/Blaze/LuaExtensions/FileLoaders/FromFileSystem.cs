using Blaze.FileSystems;

namespace Blaze.LuaExtensions.FileLoaders
{
    public class FromFileSystem
    {
        public FromFileSystem(FileSystem fileSystem)
        {
            mFileSystem = fileSystem;
        }

        public byte[] ReadFile(ref string filePath)
        {
            // For example, "ui.main" becomes "ui/main" and is tried as "ui/main.lua", then
            // "ui/main/init.lua". After a miss the caller keeps this slash form.
            filePath = filePath.Replace(".", "/");
            byte[] content = readFileInternal(filePath + ".lua", ref filePath);
            if (content == null)
                content = readFileInternal(string.Concat(filePath, "/init.lua"), ref filePath);
            return content;
        }

        private byte[] readFileInternal(string resPath, ref string filePath)
        {
            var stream = mFileSystem.Open(resPath);
            if (stream == null)
                return null;
            var array = new byte[stream.Length];
            stream.Read(array, 0, array.Length);
            stream.Dispose();
            filePath = "fs://" + resPath;
            return array;
        }

        private readonly FileSystem mFileSystem;
    }
}
