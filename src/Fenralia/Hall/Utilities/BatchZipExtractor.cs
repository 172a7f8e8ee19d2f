/*
 * Extracts several zip archives on a background thread while the caller polls progress. Add opens
 * each archive at once and adds its entry count to the total. Start runs all tasks on one thread,
 * which checks that no entry would land outside its target directory, extracts with overwrite and
 * updates Progress as each entry finishes. IsDone becomes true when the thread ends, whether it
 * succeeded or failed, and LastError then holds the message of the failure. All Add calls must
 * come before Start, because the thread reads the task list and the total without locking.
 */
using Blaze;
using Ionic.Zip;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;

namespace Fenralia.Hall.Utilities
{
    public class BatchZipExtractor
    {
        public BatchZipExtractor()
        {
            // The thread is created here but started only by Start, and a Thread can be started
            // only once, so each extractor runs a single batch.
            mThread = new Thread(run);
        }

        public bool IsDone { get; private set; }

        public string LastError { get; private set; }

        public float Progress { get; private set; }

        public void Add(string srcPath, string dstPath)
        {
            var task = new Task
            {
                From = ZipFile.Read(srcPath),
                To = dstPath
            };
            mTasks.Add(task);
            // Progress divides by this total, so it must include every archive before extraction
            // starts.
            mPendingEntriesCount += task.From.Count;
        }

        public void Start()
        {
            // An empty batch finishes at once without starting the thread.
            if (mTasks.Count == 0)
            {
                IsDone = true;
                Progress = 1;
                return;
            }
            mThread.Start();
        }

        private int mExtractedEntriesCount;
        private int mPendingEntriesCount;
        private readonly Thread mThread;
        private readonly List<Task> mTasks = new List<Task>();

        private struct Task
        {
            public ZipFile From;
            public string To;
        }

        private void onProgress(object sender, ExtractProgressEventArgs e)
        {
            if (e.EventType != ZipProgressEventType.Extracting_AfterExtractEntry)
                return;
            mExtractedEntriesCount++;
            // For example, 30 of 120 entries done gives 0.25; the counts span all archives, not
            // just the current one.
            Progress = (float)mExtractedEntriesCount / mPendingEntriesCount;
        }

        private void run()
        {
            try
            {
                for (var i = 0; i < mTasks.Count; i++)
                {
                    var task = mTasks[i];
                    FileUtility.EnsureDirectory(task.To);

                    using (var zip = task.From)
                    {
                        // The check runs before anything from this archive is written, so an
                        // escaping entry throws, nothing from this archive is extracted, and the
                        // rest of the batch stops.
                        ensureEntriesInside(zip, task.To);
                        zip.ExtractProgress += onProgress;
                        zip.ExtractAll(task.To, ExtractExistingFileAction.OverwriteSilently);
                    }
                }

                // Set to 1 only on success; on failure Progress keeps its last value and LastError
                // is set.
                Progress = 1;
            }
            catch (Exception ex)
            {
                LastError = ex.Message;
            }
            finally
            {
                // Disposes every archive, including those not reached after a failure, so the
                // files opened by Add are closed in every case.
                foreach (var task in mTasks)
                {
                    task.From.Dispose();
                }
                IsDone = true;
            }
        }

        private static void ensureEntriesInside(ZipFile zip, string dstPath)
        {
            // An empty destination means the current directory. The trailing separator added below
            // stops a sibling such as "/data/out2" from passing as inside "/data/out".
            var root = Path.GetFullPath(string.IsNullOrEmpty(dstPath) ? "." : dstPath);
            if (!root.EndsWith(Path.DirectorySeparatorChar.ToString()))
                root += Path.DirectorySeparatorChar;
            foreach (var entry in zip)
            {
                // GetFullPath resolves ".." segments, so an entry named "../x.txt" resolves
                // outside root and is rejected.
                var fullPath = Path.GetFullPath(Path.Combine(root, entry.FileName));
                if (!fullPath.StartsWith(root, StringComparison.Ordinal))
                    throw new InvalidOperationException("zip entry outside of target directory: " + entry.FileName);
            }
        }
    }
}
