/*
 * Extracts several zip archives into their destination folders on one background thread while
 * other code polls Progress, IsDone and LastError. Add opens each archive at once and adds its
 * entry count to the total. Start launches the worker, which checks and extracts the archives in
 * order. The thread is created in the constructor and can be started once, so each instance runs
 * one batch.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using Ionic.Zip;

namespace Blaze.Utilities
{
    public class BatchZipExtractor
    {
        public BatchZipExtractor()
        {
            mThread = new Thread(run);
        }

        public void Add(string srcPath, string dstPath)
        {
            var task = new Task { From = ZipFile.Read(srcPath), To = dstPath };
            mTasks.Add(task);
            mPendingEntriesCount += task.From.Count;
        }

        public void Start()
        {
            // With nothing queued, the batch finishes at once and no thread is started.
            if (mTasks.Count == 0)
            {
                IsDone = true;
                Progress = 1;
                return;
            }

            mThread.Start();
        }

        public bool IsDone { get; private set; }

        public string LastError { get; private set; }

        public float Progress { get; private set; }

        private void onProgress(object sender, ExtractProgressEventArgs e)
        {
            if (e.EventType != ZipProgressEventType.Extracting_BeforeExtractEntry)
            {
                return;
            }

            mExtractedEntriesCount++;
            // Progress counts entries as they begin extracting across all archives. With archives
            // of 3 and 5 entries, starting the 4th entry gives 4/8 = 0.5.
            Progress = (float)mExtractedEntriesCount / mPendingEntriesCount;
        }

        private void run()
        {
            try
            {
                for (var i = 0; i < mTasks.Count; i++)
                {
                    var task = mTasks[i];

                    // 覆盖原文件
                    FileUtility.EnsureDirectory(task.To);
                    using (var zip = task.From)
                    {
                        // Every entry is checked before anything from this archive is written, so
                        // one bad path stops the archive before extraction.
                        checkEntries(zip, task.To);
                        zip.ExtractProgress += onProgress;
                        zip.ExtractAll(task.To, ExtractExistingFileAction.OverwriteSilently);
                    }
                }

                Progress = 1;
            }
            catch (System.Exception e)
            {
                // On failure Progress keeps its last value, so callers tell success from failure
                // by LastError once IsDone is true.
                LastError = e.Message;
                // The archives that were not reached are closed as well.
                mTasks.ForEach(task => task.From.Dispose());
            }
            finally
            {
                // IsDone is set last in both outcomes, after Progress or LastError.
                IsDone = true;
            }
        }

        private static void checkEntries(ZipFile zip, string dstPath)
        {
            var separator = Path.DirectorySeparatorChar.ToString();
            // Example: root /d/out/ with entry ../x resolves to /d/x and is rejected. The trailing
            // separator stops /d/output from passing as inside /d/out.
            var root = Path.GetFullPath(string.IsNullOrEmpty(dstPath) ? "." : dstPath);
            if (!root.EndsWith(separator, StringComparison.Ordinal))
            {
                root += separator;
            }

            foreach (var entry in zip.Entries)
            {
                var target = Path.GetFullPath(Path.Combine(root, entry.FileName));
                if (!target.StartsWith(root, StringComparison.Ordinal) && target + separator != root)
                {
                    throw new IOException($"Zip entry path is outside the destination directory: {entry.FileName}");
                }
            }
        }

        private struct Task
        {
            public ZipFile From;
            public string To;
        }

        private int mExtractedEntriesCount;
        private int mPendingEntriesCount;
        private readonly List<Task> mTasks = new List<Task>();
        private readonly Thread mThread;
    }
}
