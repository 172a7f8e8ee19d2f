/*
 * Drives ClientSession through a loopback socket. Link connects a session to a TcpListener,
 * records its Connected, Closed and Error events and every received package, and lets a test write
 * raw bytes from the server side. Waits go through Pump, which keeps draining MainThreadFiber
 * while it polls a condition. Frame builds the two header kinds the session deframes: type 1 with
 * a 10-byte header and type 0 with a 23-byte header. Both start with the bytes DD CC BB AA, the
 * type byte and the body length.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Blaze;
using EProto;
using Fenralia.Platform.Core;
using Fenralia.Platform.Core.Protocols;
using SuperSocket.ProtoBase;
using Xunit;

// The real ClientSession against a TcpListener on 127.0.0.1 acting as the game server.
public class ClientSessionTests
{
    /// <summary>
    /// Owns both ends of one connection. Dispose closes the session, then the peer socket, then the
    /// listener.
    /// </summary>
    private sealed class Link : IDisposable
    {
        public readonly TcpListener Listener = new TcpListener(IPAddress.Loopback, 0);
        public readonly ClientSession Session = new ClientSession();
        public readonly List<byte[]> Bodies = new List<byte[]>();
        public readonly List<PackageInfo> Packages = new List<PackageInfo>();
        /// <summary>
        /// The server-side socket accepted for the session.
        /// </summary>
        public Socket Peer;
        public bool Connected, Closed, Error;

        public Link(bool isShort = false)
        {
            MainThreadFiber.Update();
            Session.IsShort = isShort;
            Session.Connected += (s, e) => Connected = true;
            Session.Closed += (s, e) => Closed = true;
            Session.Error += (s, e) => Error = true;
            // The body is copied out at once, and the package is kept so a test can read its
            // Stream again.
            Session.NewPackageReceived += p =>
            {
                Packages.Add(p);
                Bodies.Add(p.Stream.ToArray());
            };
            Listener.Start();
            // BeginConnect only starts the connection; the accept below and the Pump for Connected
            // complete it.
            Assert.True(Session.BeginConnect("127.0.0.1", ((IPEndPoint)Listener.LocalEndpoint).Port));
            var accept = Listener.AcceptSocketAsync();
            Assert.True(accept.Wait(5000));
            Peer = accept.Result;
            // NoDelay sends each chunk at once. The receive timeout keeps the reads in the tests
            // and in PeerSeesEnd from blocking past five seconds.
            Peer.NoDelay = true;
            Peer.ReceiveTimeout = 5000;
            Assert.True(Pump(() => Connected));
        }

        public void ServerSends(params byte[][] chunks)
        {
            foreach (var chunk in chunks)
            {
                Peer.Send(chunk);
                // The 30 ms pause between chunks gives the session time to read each chunk on its
                // own before the next arrives.
                Thread.Sleep(30);
            }
        }

        public bool PeerSeesEnd()
        {
            try
            {
                // Receive returns 0 once the session has shut down its end. A SocketException,
                // such as a reset, also counts as the end.
                return Peer.Receive(new byte[16]) == 0;
            }
            catch (SocketException)
            {
                return true;
            }
        }

        public void Dispose()
        {
            Session.Dispose();
            Peer.Dispose();
            Listener.Stop();
            // Drains the fiber for 50 ms so events raised by the close are handled here and not
            // during the next test.
            Pump(() => false, 50);
        }
    }

    // Drains the main-thread fiber until done holds or the time runs out.
    private static bool Pump(Func<bool> done, int milliseconds = 5000)
    {
        var watch = Stopwatch.StartNew();
        while (!done() && watch.ElapsedMilliseconds < milliseconds)
        {
            MainThreadFiber.Update();
            Thread.Sleep(5);
        }

        // One last drain after the loop, so work queued after the final check still runs before
        // done is read again.
        MainThreadFiber.Update();
        return done();
    }

    /// <summary>
    /// Writes the frame little-endian: magic, type byte, body length as an int, the rest of the
    /// header, then the body. For example, Small(1, 2) gives DD CC BB AA, 01, 02 00 00 00, 00, 01
    /// 02.
    /// </summary>
    private static byte[] Frame(byte type, params byte[] body)
    {
        var ms = new MemoryStream();
        var w = new BinaryWriter(ms);
        w.Write(0xAABBCCDDu);
        w.Write(type);
        w.Write(body.Length);
        // Type 0 adds 14 header bytes after the length, 23 in all; type 1 adds one byte, 10 in
        // all. The values written here are fixed.
        if (type == 0)
        {
            w.Write(7u);
            w.Write(0u);
            w.Write(0xAABB0001u);
            w.Write((byte)0);
            w.Write((byte)1);
        }
        else
        {
            w.Write((byte)0);
        }

        w.Write(body);
        return ms.ToArray();
    }

    private static byte[] Small(params byte[] body) { return Frame(1, body); }

    private static byte[] Big(params byte[] body) { return Frame(0, body); }

    [Fact]
    public void ConnectsSendsFramedAndDeframesBothHeaderKindsAcrossChunks()
    {
        using (var link = new Link())
        {
            Assert.True(link.Session.IsConnected);

            Assert.True(link.Session.Send(new MemoryStream(new byte[] { 0xAB, 0xCD, 0xEF })));
            var wire = new byte[13];
            var got = 0;
            while (got < wire.Length)
            {
                got += link.Peer.Receive(wire, got, wire.Length - got, SocketFlags.None);
            }

            // A type 1 header with length 3, followed by the three body bytes: 13 bytes in all.
            Assert.Equal(new byte[] { 0xDD, 0xCC, 0xBB, 0xAA, 0x01, 0x03, 0, 0, 0, 0, 0xAB, 0xCD, 0xEF }, wire);

            // Two frames (and an empty one, which is dropped) in one chunk, then each header kind
            // split across chunks; the big one carries an EProto field read from the package.
            var big = Big(0x03, 0x04, 0x05, 0, 0, 0);
            // big is 23 + 6 = 29 bytes. The chunks are its first 3 bytes, the next 12, and its
            // last 14 together with small's first 7. The final chunk is small's last 4 bytes: the
            // rest of its length, its last header byte and its body.
            var small = Small(9);
            link.ServerSends(Small(1, 2).Concat(Small()).Concat(Big(3, 4, 5)).ToArray(),
                big.Take(3).ToArray(), big.Skip(3).Take(12).ToArray(), big.Skip(15).Concat(small.Take(7)).ToArray(),
                small.Skip(7).ToArray());

            // The bodies in order are 1 2, then 3 4 5, then the big body 3 4 5 0 0 0, then 9. The
            // empty frame adds none, so there are exactly four.
            Assert.True(Pump(() => link.Bodies.Count >= 4));
            Assert.Equal(4, link.Bodies.Count);
            Assert.Equal(new byte[] { 1, 2 }, link.Bodies[0]);
            Assert.Equal(new byte[] { 3, 4, 5 }, link.Bodies[1]);
            Assert.Equal(new byte[] { 9 }, link.Bodies[3]);
            // The big body 03 04 05 00 00 00 reads as two bytes and then an int of 5.
            var eproto = new EProtoOutStream(link.Packages[2].Stream);
            Assert.Equal(3, eproto.ReadByte());
            Assert.Equal(4, eproto.ReadByte());
            Assert.Equal(5, eproto.ReadInt());
            Assert.False(link.Error);
            // The debug report reads the served session's receive buffer by reflection.
            Assert.StartsWith("Socket:Available=0", link.Session.CollectDebugInfo());
        }
    }

    /// <summary>
    /// The first case has a wrong magic, 11 22 33 44 instead of DD CC BB AA, and a one-byte body
    /// 55.
    /// </summary>
    [Theory]
    [InlineData("11223344 01 01000000 00 55")]
    // A body of 300000 bytes, more than NetConstant.DEFAULT_MSG_MAX_SIZE.
    [InlineData("DDCCBBAA 01 E0930400 00")]
    public void BadHeaderRaisesErrorAndCloses(string header)
    {
        using (var link = new Link())
        {
            link.ServerSends(Convert.FromHexString(header.Replace(" ", "")));

            // The session must raise both Error and Closed and deliver no package.
            Assert.True(Pump(() => link.Error && link.Closed));
            Assert.NotNull(link.Session.LastError);
            Assert.Empty(link.Bodies);
            // The server side must also see the connection ended.
            Assert.True(link.PeerSeesEnd());
        }
    }

    [Fact]
    public void HeaderFiltersRejectABodyOverTheMessageLimit()
    {
        // Headers announcing a body of 300000 bytes, more than NetConstant.DEFAULT_MSG_MAX_SIZE.
        var package1 = new Package1ReceiveFilter();
        var package2 = new Package2ReceiveFilter();
        // A 23-byte type 0 header and a 10-byte type 1 header announcing the same length; the
        // filters' other output is discarded through out _.
        package1.Filter(new BufferList { new ArraySegment<byte>(Convert.FromHexString("DDCCBBAA00E0930400" + new string('0', 28))) }, out _);
        package2.Filter(new BufferList { new ArraySegment<byte>(Convert.FromHexString("DDCCBBAA01E093040000")) }, out _);
        Assert.Equal(FilterState.Error, package1.State);
        Assert.Equal(FilterState.Error, package2.State);
    }

    [Fact]
    public void UnresolvableHostRaisesError()
    {
        var session = new ClientSession();
        var error = false;
        session.Error += (s, e) => error = true;
        // The .invalid domain never resolves, so the lookup itself must raise Error before port 1
        // is ever tried.
        session.BeginConnectForIOS("nohost.invalid", 1);
        Assert.True(Pump(() => error));
        Assert.NotNull(session.LastError);
        session.Dispose();
    }

    [Fact]
    public void ShortSessionClosesAfterTheFirstPackage()
    {
        using (var link = new Link(isShort: true))
        {
            // Both frames come in one chunk, so the second is already buffered when the session
            // closes after the first.
            link.ServerSends(Small(1).Concat(Small(2)).ToArray());

            Assert.True(Pump(() => link.Closed));
            // An extra 100 ms of draining gives a second package the chance to appear, which the
            // next assertion rules out.
            Pump(() => false, 100);
            Assert.Single(link.Bodies);
            Assert.Equal(new byte[] { 1 }, link.Bodies[0]);
            Assert.False(link.Session.IsConnected);
            Assert.True(link.PeerSeesEnd());
        }
    }

    [Fact]
    public void EveryConnectIsReportedEvenWhenItCompletesAtOnce()
    {
        var listener = new TcpListener(IPAddress.Loopback, 0);
        var shut = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        shut.Start();
        // shut is started only to obtain a port and is then stopped, so ports[0] refuses
        // connections while ports[1] accepts them.
        var ports = new[] { ((IPEndPoint)shut.LocalEndpoint).Port, ((IPEndPoint)listener.LocalEndpoint).Port };
        shut.Stop();
        var session = new ClientSession();
        bool connected = false, error = false;
        session.Connected += (s, e) => connected = true;
        session.Error += (s, e) => error = true;
        try
        {
            // 3000 connects in a row (a few in a thousand complete at once), every tenth to the closed port:
            // each must raise Connected or Error.
            for (var i = 0; i < 3000; i++)
            {
                // i % 10 == 0 sends 300 of the 3000 connects to the refused port.
                var refused = i % 10 == 0;
                // Both flags are reset so that each connect has to raise its own event.
                connected = error = false;
                Assert.True(session.BeginConnect("127.0.0.1", ports[refused ? 0 : 1]));
                // Drains the fiber while spinning, for at most 2000 ms per connect.
                Assert.True(SpinWait.SpinUntil(() =>
                {
                    MainThreadFiber.Update();
                    return refused ? error : connected;
                }, 2000), "connect " + i + " was never reported");
                if (!refused)
                {
                    // The accepted socket is dropped and the session closed, so the next
                    // BeginConnect starts from a closed session with an empty accept queue.
                    listener.AcceptSocket().Dispose();
                    session.Close();
                }
            }
        }
        finally
        {
            session.Dispose();
            listener.Stop();
        }
    }
}
