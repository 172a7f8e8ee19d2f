/*
 * Runs the Updater against a local HTTP server that serves a store built by StoreFixture. The
 * tests cover a full download and mount, the queue of concurrent updaters, Stop followed by a
 * restart, strict checking of object contents, and failure on a refused or silent server. Each
 * test enters StoreFixture for its duration and serves a dictionary of relative paths to bytes
 * through StoreServer, whose Url becomes the updater's ResServer. The tests poll IsDone and then
 * check State, the download statistics and the files under the file system root.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Blaze.FileSystems;
using Xunit;

namespace Tests.Misc
{
    /// <summary>Serves a store's files (paths relative to the root) over HTTP on 127.0.0.1.</summary>
    internal sealed class StoreServer : IDisposable
    {
        /// <summary>
        /// Answered by the single background thread started in the constructor.
        /// </summary>
        private readonly HttpListener mListener = new HttpListener();
        /// <summary>
        /// Keys are paths below /res/; the matching bytes are sent as the whole response body.
        /// </summary>
        private readonly Dictionary<string, byte[]> mFiles;

        public StoreServer(Dictionary<string, byte[]> files)
        {
            mFiles = files;
            // /res is part of the prefix, so every request path starts with /res/, and serve
            // strips that part to find the key.
            Url = "http://127.0.0.1:" + FreePort() + "/res";
            mListener.Prefixes.Add(Url + "/");
            mListener.Start();
            // A background thread, so one blocked in GetContext does not keep the test process
            // alive.
            new Thread(serve) { IsBackground = true }.Start();
        }

        public string Url { get; }

        /// <summary>Milliseconds each answer waits.</summary>
        public int Delay;

        /// <summary>Requests taken so far.</summary>
        public int Received;

        public static int FreePort()
        {
            // Binding port 0 lets the OS pick a free loopback port, which is read back before the
            // probe is released.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        private void serve()
        {
            // Ends when the listener is closed, also while an answer waits.
            try
            {
                while (mListener.IsListening)
                {
                    var context = mListener.GetContext();
                    // Counted when the request arrives, before the Delay, so a test sees a request
                    // as taken while its answer is still pending.
                    Received++;
                    Thread.Sleep(Delay);
                    byte[] data;
                    // For example, /res/main.lua gives the key main.lua.
                    if (mFiles.TryGetValue(context.Request.Url.AbsolutePath.Substring("/res/".Length), out data))
                    {
                        context.Response.OutputStream.Write(data, 0, data.Length);
                    }
                    else
                    {
                        // A missing file gets a 404 answer with no body.
                        context.Response.StatusCode = 404;
                    }
                    context.Response.Close();
                }
            }
            catch (Exception)
            {
            }
        }

        public void Dispose()
        {
            // Closing the listener makes the blocked GetContext throw, which ends serve through
            // its catch.
            mListener.Close();
        }
    }

    public class UpdaterTests
    {
        /// <summary>
        /// Queues the single version v2 and waits five seconds longer than the updater's own
        /// timeout, so the updater's timeout is reached before this wait gives up.
        /// </summary>
        private static Updater run(FileSystem fs, string server, bool strict, int timeout = 10000)
        {
            var updater = new Updater(fs) { ResServer = server, Silent = true, StrictMode = strict, Timeout = timeout };
            updater.Add("v2");
            updater.Start();
            wait(updater, timeout + 5000);
            return updater;
        }

        /// <summary>
        /// Only waits and asserts nothing; callers check State afterwards, which shows an updater
        /// that is still running.
        /// </summary>
        private static void wait(Updater updater, int milliseconds = 15000)
        {
            var watch = Stopwatch.StartNew();
            while (!updater.IsDone && watch.ElapsedMilliseconds < milliseconds)
            {
                Thread.Sleep(20);
            }
        }

        [Fact]
        public void DownloadsANewIndexAndItsObjectsThenMounts()
        {
            using (StoreFixture.Enter())
            using (var server = new StoreServer(StoreFixture.BuildStore("v2", StoreFixture.Text("main.lua", "return 2", "a/b.lua", "return 'b'"))))
            {
                var fs = Blaze.FileSystems.FileSystem.Default;
                var updater = run(fs, server.Url, false);
                Assert.Equal(Updater.Statement.Success, updater.State);
                Assert.True(updater.GetStatistics().TotalSize > 0);
                // Mounting v2 makes the downloaded files readable by their store paths.
                fs.Mount("v2", true);
                Assert.Equal("return 'b'", fs.ReadAllText("a/b.lua"));

                // Run again with everything in place: nothing is downloaded or counted twice.
                updater.Start();
                wait(updater);
                Assert.Equal(Updater.Statement.Success, updater.State);
                Assert.Equal(0, updater.GetStatistics().DownloadedSize);
            }
        }

        [Fact]
        public void AThirdUpdaterWaitsInTheQueueThenRuns()
        {
            using (StoreFixture.Enter())
            {
                // The three stores are merged into one dictionary so a single server can answer
                // for versions a, b and c.
                var store = new Dictionary<string, byte[]>();
                foreach (var name in new[] { "a", "b", "c" })
                {
                    foreach (var it in StoreFixture.BuildStore(name, StoreFixture.Text(name + ".lua", "return '" + name + "'")))
                    {
                        store[it.Key] = it.Value;
                    }
                }
                using (var server = new StoreServer(store))
                {
                    var updaters = new List<Updater>();
                    foreach (var name in new[] { "a", "b", "c" })
                    {
                        var updater = new Updater(Blaze.FileSystems.FileSystem.Default) { ResServer = server.Url, Silent = true };
                        updater.Add(name);
                        updater.Start();
                        updaters.Add(updater);
                    }
                    // The third updater, started right after the other two, must not run yet and
                    // reports Queued.
                    Assert.Equal(Updater.Statement.Queued, updaters[2].State);
                    // The updaters are waited for one after another, then all three must end in
                    // Success.
                    updaters.ForEach(it => wait(it));
                    Assert.All(updaters, it => Assert.Equal(Updater.Statement.Success, it.State));
                }
            }
        }

        [Fact]
        public void StopWaitsForTheRunningDownloadAndAStartAgainFinishes()
        {
            // Each answer waits 300 ms, which slows the downloads enough for Stop to arrive
            // partway through.
            using (StoreFixture.Enter())
            using (var server = new StoreServer(StoreFixture.BuildStore("v2", StoreFixture.Text("a.lua", "1", "b.lua", "2", "c.lua", "3"))) { Delay = 300 })
            {
                var fs = Blaze.FileSystems.FileSystem.Default;
                // MaxParallel 1 makes the objects download one after another, so the request count
                // tells which object is in flight.
                var updater = new Updater(fs) { ResServer = server.Url, Silent = true, MaxParallel = 1 };
                updater.Add("v2");
                updater.Start();
                // The index file, the index object, then the first of three objects.
                var watch = Stopwatch.StartNew();
                while (server.Received < 3 && watch.ElapsedMilliseconds < 10000)
                {
                    Thread.Sleep(10);
                }
                updater.Stop();
                // Stop returns once the running download has landed; nothing lands or changes later.
                Func<int> objects = () => System.IO.Directory.GetFiles(fs.Root + "/objects", "*", System.IO.SearchOption.AllDirectories).Length;
                var landed = objects();
                // 500 ms is longer than the server's 300 ms Delay, so an answer still in flight
                // would land within this window.
                Thread.Sleep(500);
                Assert.Equal(landed, objects());
                Assert.Equal(Updater.Statement.Idle, updater.State);

                // The restart has to fetch whatever is still missing and finish.
                updater.Start();
                wait(updater);
                Assert.Equal(Updater.Statement.Success, updater.State);
                fs.Mount("v2", true);
                Assert.Equal("3", fs.ReadAllText("c.lua"));
            }
        }

        [Fact]
        public void ACorruptObjectFailsTheStrictCheck()
        {
            using (StoreFixture.Enter())
            {
                var content = Encoding.UTF8.GetBytes("return 2");
                var store = StoreFixture.BuildStore("v2", new Dictionary<string, byte[]> { { "main.lua", content } });
                // The tampered bytes are stored under the path named after the hash of the real
                // content, so the object no longer matches its name.
                var objectPath = "objects/" + StoreFixture.HashedPath(StoreFixture.Sha1(content));
                store[objectPath] = Encoding.UTF8.GetBytes("tampered");
                using (var server = new StoreServer(store))
                {
                    var fs = Blaze.FileSystems.FileSystem.Default;
                    var updater = run(fs, server.Url, true);
                    Assert.Equal(Updater.Statement.Fail, updater.State);
                    // The corrupt object must not be kept under its object path.
                    Assert.False(System.IO.File.Exists(fs.Root + "/" + objectPath));
                }
            }
        }

        [Fact]
        public void AnUnreachableServerFailsAtOnceAndASilentOneAtTheTimeout()
        {
            using (StoreFixture.Enter())
            {
                var watch = Stopwatch.StartNew();
                // FreePort returns a port nothing listens on, so connecting is refused and the run
                // must fail within five seconds.
                var updater = run(Blaze.FileSystems.FileSystem.Default, "http://127.0.0.1:" + StoreServer.FreePort(), false);
                Assert.Equal(Updater.Statement.Fail, updater.State);
                Assert.InRange(watch.ElapsedMilliseconds, 0, 5000);

                // Accepts connections and never answers.
                var silent = new TcpListener(IPAddress.Loopback, 0);
                silent.Start();
                try
                {
                    watch.Restart();
                    // With a 1000 ms timeout against a listener that accepts but never replies,
                    // the run must fail no sooner than about 900 ms and within the 6000 ms bound.
                    updater = run(Blaze.FileSystems.FileSystem.Default, "http://127.0.0.1:" + ((IPEndPoint)silent.LocalEndpoint).Port, false, 1000);
                    Assert.Equal(Updater.Statement.Fail, updater.State);
                    Assert.InRange(watch.ElapsedMilliseconds, 900, 6000);
                }
                finally
                {
                    // Stopped in finally so the port is released even when an assertion fails.
                    silent.Stop();
                }
            }
        }
    }
}
