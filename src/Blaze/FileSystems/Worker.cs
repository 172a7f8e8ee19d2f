/*
 * Represents one file at a path relative to the file system root. Run returns the full local path:
 * directly if a file already exists there, otherwise whatever work returns. ResServer and TempDir
 * are resolved lazily on first read, and the read buffer is allocated once per worker and reused.
 * Updater sums DownloadedSize and Speed across its workers for its statistics.
 */
using System.IO;
using Blaze.Logging;
using Ionic.Zlib;

namespace Blaze.FileSystems
{
    public partial class Worker
    {
        private byte[] mBuffer;
        private readonly FileSystem mFileSystem;
        private readonly string mFullPath;
        private readonly string mRelativePath;
        private string mResServer;
        private string mTempDir;
        public int DownloadedSize { get; private set; }

        public string ResServer
        {
            get
            {
                if (mResServer == null)
                {
                    mResServer = AppConfigManager.Get<AppConfig>().res_server;
                }
                return mResServer;
            }
            set
            {
                mResServer = value;
            }
        }

        private static readonly Log mLog = LogManager.GetLogger(typeof(FileSystem));

        public int Speed { get; private set; }

        public string TempDir
        {
            get
            {
                if (mTempDir == null)
                {
                    mTempDir = mFileSystem.GetTempPath("worker");
                }
                return mTempDir;
            }
        }

        public Worker(FileSystem fs, string relativePath)
        {
            mFileSystem = fs;
            mRelativePath = relativePath;
            // The relative path is appended after a '/' to Root.
            mFullPath = fs.Root + "/" + relativePath;
        }

        public string Run()
        {
            // Any file already at the path counts as present, and no request is made for it.
            if (File.Exists(mFullPath))
            {
                return mFullPath;
            }
            return work();
        }

        private byte[] getBuffer()
        {
            if (mBuffer == null)
            {
                // Allocated on first use and kept for the worker's lifetime.
                mBuffer = new byte[81920];
            }
            return mBuffer;
        }
    }

}
