/*
 * Fetches one file over HTTP for the worker. The body streams into a uniquely named file under
 * TempDir while the byte count and rate are updated, and the finished file is then moved to the
 * destination path. Callers only ever see a complete file at mFullPath. A failed request or write
 * throws to the caller, and the finally block removes any partial temporary file.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net.Http;

namespace Blaze.FileSystems
{
    public partial class Worker
    {
        /// <summary>
        /// Downloads ResServer/&lt;relative path&gt; into TempDir, then moves it to the full path and
        /// returns that path. DownloadedSize counts bytes, Speed is in bytes per second. Any
        /// failure throws; the temporary file is removed.
        /// </summary>
        private string work()
        {
            var url = ResServer.TrimEnd('/') + "/" + mRelativePath;
            Directory.CreateDirectory(TempDir);
            // The GUID in "N" format is 32 hex digits, so concurrent downloads never share a temp
            // file.
            var temp = TempDir + "/" + Guid.NewGuid().ToString("N");
            var watch = Stopwatch.StartNew();
            DownloadedSize = 0;
            try
            {
                using (var client = new HttpClient())
                {
                    // A zero or negative setting leaves HttpClient's default timeout in place.
                    if (mFileSystem.HttpReadTimeOut > 0)
                    {
                        client.Timeout = TimeSpan.FromMilliseconds(mFileSystem.HttpReadTimeOut);
                    }
                    // ResponseHeadersRead lets the body be read as a stream instead of being
                    // buffered whole in memory; .Result blocks this thread until the headers
                    // arrive.
                    using (var response = client.GetAsync(url, HttpCompletionOption.ResponseHeadersRead).Result)
                    {
                        // A non-success status throws here, before any temp file is created.
                        response.EnsureSuccessStatusCode();
                        using (var input = response.Content.ReadAsStreamAsync().Result)
                        using (var output = File.Create(temp))
                        {
                            var buffer = getBuffer();
                            int r;
                            while ((r = input.Read(buffer, 0, buffer.Length)) > 0)
                            {
                                output.Write(buffer, 0, r);
                                DownloadedSize += r;
                                var seconds = watch.Elapsed.TotalSeconds;
                                // For example, 500000 bytes after 2 s gives 250000. Before any
                                // time has elapsed, the byte count itself stands in for the speed.
                                Speed = seconds > 0 ? (int)(DownloadedSize / seconds) : DownloadedSize;
                            }
                        }
                    }
                }
                Directory.CreateDirectory(Path.GetDirectoryName(mFullPath));
                // Overwrites an existing file at the destination.
                File.Move(temp, mFullPath, true);
                return mFullPath;
            }
            finally
            {
                // After a successful move the temp file is gone, so this only deletes leftovers
                // from a failure.
                if (File.Exists(temp))
                {
                    File.Delete(temp);
                }
            }
        }
    }
}
