/*
 * Exercises the two batch zip extractors on real archives written to a private temp directory.
 * Archives are queued with Add against a target folder and run by Start. The tests then poll
 * IsDone before checking LastError, Progress and the files on disk. Each test instance makes a
 * fresh directory and removes it in Dispose, so tests never share files.
 */
using System;
using System.IO;
using System.Threading;
using Ionic.Zip;
using Xunit;

namespace Tests.Misc
{
    public class BatchZipExtractorTests : IDisposable
    {
        /// <summary>
        /// A new GUID per instance keeps repeated or parallel runs apart; xUnit builds one instance
        /// per test, so each test gets its own folder.
        /// </summary>
        private readonly string mDir = Path.Combine(Path.GetTempPath(), "zip-" + Guid.NewGuid().ToString("N"));

        public BatchZipExtractorTests()
        {
            Directory.CreateDirectory(mDir);
        }

        public void Dispose()
        {
            Directory.Delete(mDir, true);
        }

        /// <summary>
        /// Each entry holds "content of " followed by its own name, so a test can check an
        /// extracted file from its path alone.
        /// </summary>
        private string zip(string name, params string[] entries)
        {
            var path = Path.Combine(mDir, name);
            using (var zip = new ZipFile())
            {
                foreach (var entry in entries)
                {
                    zip.AddEntry(entry, "content of " + entry);
                }
                zip.Save(path);
            }
            return path;
        }

        /// <summary>
        /// Polls at most 500 times with 10 ms sleeps, about five seconds, and fails if the work is
        /// still not done after that.
        /// </summary>
        private static void wait(Func<bool> isDone)
        {
            for (var i = 0; i < 500 && !isDone(); i++)
            {
                Thread.Sleep(10);
            }
            Assert.True(isDone());
        }

        [Fact]
        public void ExtractsEveryArchiveWithProgressEndingAtOne()
        {
            var blaze = new Blaze.Utilities.BatchZipExtractor();
            var fenralia = new Fenralia.Hall.Utilities.BatchZipExtractor();
            var first = zip("a.zip", "a.txt", "sub/b.txt");
            var second = zip("b.zip", "c.txt");
            // The Blaze extractor's second archive goes into a subfolder of the first one's
            // target. The Fenralia extractor writes both archives into the same folder.
            blaze.Add(first, mDir + "/out");
            blaze.Add(second, mDir + "/out/more");
            fenralia.Add(first, mDir + "/f");
            fenralia.Add(second, mDir + "/f");
            blaze.Start();
            fenralia.Start();
            wait(() => blaze.IsDone && fenralia.IsDone);
            Assert.Null(blaze.LastError);
            Assert.Null(fenralia.LastError);
            Assert.Equal(1f, blaze.Progress);
            Assert.Equal(1f, fenralia.Progress);
            Assert.Equal("content of sub/b.txt", File.ReadAllText(mDir + "/out/sub/b.txt"));
            Assert.Equal("content of c.txt", File.ReadAllText(mDir + "/out/more/c.txt"));
            Assert.True(File.Exists(mDir + "/f/c.txt"));
        }

        [Fact]
        public void ProgressStaysBelowOneUntilTheLastArchive()
        {
            // The first archive is done while the second is still unread: Progress must not read 1.
            var extractor = new Blaze.Utilities.BatchZipExtractor();
            extractor.Add(zip("a.zip", "a.txt"), mDir + "/out");
            // The entry name "../escape.txt" resolves one level above the target, into mDir
            // itself, which the last assertion checks stays free of it.
            extractor.Add(zip("bad.zip", "../escape.txt"), mDir + "/out");
            extractor.Start();
            wait(() => extractor.IsDone);
            Assert.Contains("outside", extractor.LastError);
            Assert.True(extractor.Progress < 1f);
            // The error must stop the escaping file from being written at all, not just be
            // reported afterwards.
            Assert.False(File.Exists(mDir + "/escape.txt"));
        }

        [Fact]
        public void FenraliaRefusesAnEntryOutsideTheTarget()
        {
            var extractor = new Fenralia.Hall.Utilities.BatchZipExtractor();
            extractor.Add(zip("bad.zip", "ok.txt", "../escape.txt"), mDir + "/out");
            extractor.Start();
            wait(() => extractor.IsDone);
            Assert.Contains("outside", extractor.LastError);
            Assert.False(File.Exists(mDir + "/escape.txt"));
            // ok.txt comes before the bad entry and is not written either, so the Fenralia
            // extractor refuses the whole archive before extracting any entry.
            Assert.False(File.Exists(mDir + "/out/ok.txt"));
        }
    }
}
