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
        private readonly HttpListener mListener = new HttpListener();
        private readonly Dictionary<string, byte[]> mFiles;

        public StoreServer(Dictionary<string, byte[]> files)
        {
            mFiles = files;
            Url = "http://127.0.0.1:" + FreePort() + "/res";
            mListener.Prefixes.Add(Url + "/");
            mListener.Start();
            new Thread(serve) { IsBackground = true }.Start();
        }

        public string Url { get; }

        public static int FreePort()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        private void serve()
        {
            while (mListener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = mListener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                byte[] data;
                if (mFiles.TryGetValue(context.Request.Url.AbsolutePath.Substring("/res/".Length), out data))
                {
                    context.Response.OutputStream.Write(data, 0, data.Length);
                }
                else
                {
                    context.Response.StatusCode = 404;
                }
                context.Response.Close();
            }
        }

        public void Dispose()
        {
            mListener.Close();
        }
    }

    public class UpdaterTests
    {
        private static Updater run(FileSystem fs, string server, bool strict, int timeout = 10000)
        {
            var updater = new Updater(fs) { ResServer = server, Silent = true, StrictMode = strict, Timeout = timeout };
            updater.Add("v2");
            updater.Start();
            var watch = Stopwatch.StartNew();
            while (!updater.IsDone && watch.ElapsedMilliseconds < timeout + 5000)
            {
                Thread.Sleep(20);
            }
            return updater;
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
                fs.Mount("v2", true);
                Assert.Equal("return 'b'", fs.ReadAllText("a/b.lua"));
            }
        }

        [Fact]
        public void ACorruptObjectFailsTheStrictCheck()
        {
            using (StoreFixture.Enter())
            {
                var content = Encoding.UTF8.GetBytes("return 2");
                var store = StoreFixture.BuildStore("v2", new Dictionary<string, byte[]> { { "main.lua", content } });
                var objectPath = "objects/" + StoreFixture.HashedPath(StoreFixture.Sha1(content));
                store[objectPath] = Encoding.UTF8.GetBytes("tampered");
                using (var server = new StoreServer(store))
                {
                    var fs = Blaze.FileSystems.FileSystem.Default;
                    var updater = run(fs, server.Url, true);
                    Assert.Equal(Updater.Statement.Fail, updater.State);
                    Assert.False(System.IO.File.Exists(fs.Root + "/" + objectPath));
                }
            }
        }

        [Fact]
        public void AnUnreachableServerFailsWithinTimeout()
        {
            using (StoreFixture.Enter())
            {
                var watch = Stopwatch.StartNew();
                var updater = run(Blaze.FileSystems.FileSystem.Default, "http://127.0.0.1:" + StoreServer.FreePort(), false, 1000);
                Assert.Equal(Updater.Statement.Fail, updater.State);
                Assert.InRange(watch.ElapsedMilliseconds, 900, 6000);
            }
        }
    }
}
