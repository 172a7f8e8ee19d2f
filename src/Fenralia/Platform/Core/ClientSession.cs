/*
 * Wraps a SuperSocket EasyClient for one TCP connection, whose incoming bytes
 * DynamicHeaderReceiveFilter splits into packages. Connect, close, error and package callbacks
 * arrive off the main thread; the private handlers check IsManualClosing and forward through the
 * protected On methods, which raise the public events on the main thread via MainThreadFiber.
 * Close sets IsManualClosing so that late connects and packages are dropped, and in short mode
 * each received package closes the connection right after it is queued. Outgoing data goes through
 * Send, which adds a packet header, or through SendRaw.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Blaze;
using Blaze.Logging;
using Fenralia.Platform.Core.Protocols;
using SuperSocket.ClientEngine;

namespace Fenralia.Platform.Core
{
    public class ClientSession : IDisposable
    {
        private static readonly Log mLogger = LogManager.GetLogger(typeof(ClientSession));

        /// <summary>
        /// Shared across reconnects of this session and reset before each connect attempt.
        /// </summary>
        private readonly DynamicHeaderReceiveFilter mFilter = new DynamicHeaderReceiveFilter();

        private readonly EasyClient<PackageInfo> mClient;

        public ClientSession()
        {
            mClient = new EasyClient<PackageInfo>
            {
                NoDelay = true
            };

            mClient.Initialize(mFilter);
            mClient.Connected += onConnect;
            mClient.NewPackageReceived += onNewPackageReceived;
            mClient.Closed += onClose;
            mClient.Error += onError;
        }

        public event EventHandler Closed;

        public event EventHandler Connected;

        public event EventHandler Error;

        public event Action<PackageInfo> NewPackageReceived;

        /// <summary>
        /// 是否已经连接
        /// </summary>
        public bool IsConnected
        {
            // Returns false once the session is disposed or Close has been called, even if the
            // underlying client still reports a connection.
            get { return IsDisposed ? false : !IsManualClosing && mClient.IsConnected; }
        }

        /// <summary>
        /// 是否已释放
        /// </summary>
        public bool IsDisposed { get; private set; }

        /// <summary>
        /// 是否手动关闭
        /// </summary>
        public bool IsManualClosing { get; private set; }

        /// <summary>
        /// When true, the connection closes after the first non-empty package, and that package is
        /// still delivered even though closing has begun.
        /// </summary>
        public bool IsShort { get; set; }

        /// <summary>
        /// 上一个错误代码
        /// </summary>
        public string LastError { get; protected set; }

        public EndPoint RemoteEndPoint { get; private set; }

        /// <summary>
        /// 释放网络会话
        /// </summary>
        public void Dispose()
        {
            mLogger.Debug("[ClientSession]释放会话");

            OnDispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// 开始连接
        /// </summary>
        /// <param name="ip">IP地址或域名</param>
        /// <param name="port">端口</param>
        /// <returns>地址无法解析时返回false，错误见LastError</returns>
        public bool BeginConnect(string ip, int port)
        {
            if (IsDisposed)
            {
                throw new ObjectDisposedException(GetType().Name);
            }

            // Numeric addresses are used directly. Host names are resolved synchronously on the
            // calling thread, and the first address returned is used.
            if (!IPAddress.TryParse(ip, out IPAddress ipAddr))
            {
                // 通过域名解析ip
                IPAddress[] ipAddrs;
                try
                {
                    ipAddrs = Dns.GetHostAddresses(ip);
                }
                catch (Exception e)
                {
                    LastError = e.Message;
                    return false;
                }

                if (null == ipAddrs || ipAddrs.Length == 0)
                {
                    LastError = "connect failed. host address not exist or cannot be resolve";
                    return false;
                }

                ipAddr = ipAddrs[0];
            }

            var endPoint = new IPEndPoint(ipAddr, port);
            // Reconnecting to the same endpoint while connected is allowed; a different endpoint
            // throws.
            if (IsConnected && !Equals(RemoteEndPoint, endPoint))
            {
                throw new InvalidOperationException();
            }

            mFilter.Reset();
            IsManualClosing = false;

            // The connect runs in the background, so true only means the attempt started. Success
            // or failure arrives later through Connected or Error.
            Task.Run(() => mClient.ConnectAsync(endPoint));

            RemoteEndPoint = endPoint;
            return true;
        }

        /// <summary>
        /// Unlike BeginConnect, resolves on a thread-pool thread, checks neither IsDisposed nor the
        /// current connection, and reports failures only through LastError and the Error event.
        /// </summary>
        public void BeginConnectForIOS(string ip, int port)
        {
            mFilter.Reset();
            IsManualClosing = false;
            ThreadPool.QueueUserWorkItem(s =>
            {
                IPAddress[] addresses;
                try
                {
                    addresses = Dns.GetHostAddresses(ip);
                }
                catch (Exception e)
                {
                    LastError = e.Message;
                    OnError(e.Message);
                    return;
                }

                IPEndPoint endPoint = null;
                // Stops at the first IPv6 address; with none, the last address listed is used, so
                // [v4a, v4b] gives v4b. An empty list leaves endPoint null.
                foreach (var item in addresses)
                {

                    endPoint = new IPEndPoint(item, port);
                    if (item.AddressFamily == AddressFamily.InterNetworkV6)
                    {
                        break;
                    }

                }

                if (endPoint == null)
                {
                    LastError = "connect failed. host address not exist or cannot be resolve";
                    OnError(LastError);
                    return;
                }
                Task.Run(() => mClient.ConnectAsync(endPoint));

                RemoteEndPoint = endPoint;
            });
        }


        /// <summary>
        /// 关闭连接
        /// </summary>
        public void Close()
        {
            // Set before closing so that the handlers ignore errors and drop any connects or
            // packages that race with the close.
            IsManualClosing = true;
            mLogger.Debug("[ClientSession]主动关闭连接");

            mClient.Close();
            LastError = null;
        }

        /// <summary>
        /// Reads the client's private m_Session field and that session's non-public Buffer property
        /// through reflection, so it depends on those member names existing in SuperSocket. The
        /// buffer is written as two hex digits per byte, and trailing '0' characters of the whole
        /// string are trimmed.
        /// </summary>
        public string CollectDebugInfo()
        {
            var session = (AsyncTcpSession)typeof(EasyClientBase).GetField("m_Session",
                System.Reflection.BindingFlags.NonPublic |
                System.Reflection.BindingFlags.Instance).GetValue(mClient);
            var buffer =
                (ArraySegment<byte>)typeof(SuperSocket.ClientEngine.ClientSession).GetProperty("Buffer",
                        System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                    .GetValue(session, null);
            var hexBuffer = new StringBuilder(buffer.Count);
            for (var i = 0; i < buffer.Count; i++)
            {
                hexBuffer.Append(buffer.Array[buffer.Offset + i].ToString("x2"));
            }

            return string.Format("Socket:Available={0} LastError={1} Len={2} Buffer={3}",
                    mClient.Socket.Available, LastError, buffer.Array.Length, hexBuffer)
                .TrimEnd('0');
        }

        /// <summary>
        /// makeStream prepends the packet header. A null stream sends a header with length 0 and no
        /// body.
        /// </summary>
        public bool Send(MemoryStream stream)
        {
            if (IsDisposed)
            {
                return false;
            }

            var data = makeStream(stream);

            return SendRaw(data);
        }

        /// <summary>
        /// Any exception from the client gives false. True only means the client accepted the
        /// bytes.
        /// </summary>
        public bool SendRaw(byte[] data)
        {
            if (IsDisposed)
            {
                return false;
            }

            try
            {
                mClient.Send(data);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// 触发关闭了连接事件
        /// </summary>
        protected void OnClose()
        {
            // Captured now because the callback runs later on the main thread.
            var endPoint = RemoteEndPoint;
            MainThreadFiber.Execute(() =>
            {
                if (Closed != null)
                {
                    Closed(this, EventArgs.Empty);
                }

                // A BeginConnect made since the close keeps its own endpoint.
                if (RemoteEndPoint == endPoint)
                {
                    RemoteEndPoint = null;
                }
            });
        }

        /// <summary>
        /// 触发连接成功事件
        /// </summary>
        protected void OnConnect()
        {
            MainThreadFiber.Execute(() =>
            {
                if (Connected != null)
                {
                    Connected(this, EventArgs.Empty);
                }
            });
        }

        /// <summary>
        /// 触发异步释放客户端事件
        /// </summary>
        protected void OnDispose(bool isDisposing)
        {
            // Returns at once after the first call, so a second Dispose, or the finalizer after
            // Dispose, does nothing.
            if (IsDisposed)
            {
                return;
            }

            Close();
            IsDisposed = true;
        }

        /// <summary>
        /// 触发网络客户端异常事件
        /// </summary>
        protected void OnError(string error)
        {
            mLogger.DebugFormat("[ClientSession]连接错误 {0}", error);

            MainThreadFiber.Execute(() =>
            {
                if (Error != null)
                {
                    Error(this, EventArgs.Empty);
                }
            });
        }

        /// <summary>
        /// 构建数据包
        /// </summary>
        /// <param name="stream">数据</param>
        /// <returns>数据包</returns>
        private static byte[] makeStream(MemoryStream stream)
        {
            // The length is the stream's full length and the body is its whole contents,
            // regardless of the stream's Position.
            return NetHead.stPacketHead2.MakeBytes((uint)(stream == null ? 0 : stream.Length), 0,
                stream == null ? null : stream.ToArray());
        }

        private void onClose(object sender, EventArgs args)
        {
            mLogger.DebugFormat("[ClientSession]连接关闭 {0}", RemoteEndPoint);
            OnClose();
        }

        private void onConnect(object sender, EventArgs args)
        {
            // A connect that completes after Close has been called is dropped at once instead of
            // being reported.
            if (IsManualClosing)
            {
                mLogger.DebugFormat("[ClientSession]连接成功 {0}, 但这个连接已经被手动关闭了，断开", RemoteEndPoint);
                mClient.Close();
                return;
            }

            mLogger.DebugFormat("[ClientSession]连接成功 {0}", RemoteEndPoint);
            OnConnect();
        }

        private void onError(object sender, SuperSocket.ClientEngine.ErrorEventArgs e)
        {
            // Errors after Close are not reported and leave LastError unchanged.
            if (IsManualClosing)
            {
                return;
            }

            LastError = e.Exception.Message;
            OnError(e.Exception.Message);
        }

        private void onNewPackageReceived(object sender, PackageEventArgs<PackageInfo> e)
        {
            if (IsManualClosing)
            {
                mLogger.DebugFormat("[ClientSession]收到新包 {0}, 但这个连接已经被手动关闭了，断开", RemoteEndPoint);
                mClient.Close();
                return;
            }

            // Empty packages from the filter are skipped and never reach listeners.
            if (e.Package == PackageInfo.Empty)
            {
                return;
            }

            MainThreadFiber.Execute(() =>
            {
                if (NewPackageReceived != null)
                {
                    // In short mode, Close runs just below, before the main thread handles this
                    // callback, so an IsManualClosing check would always drop the package; the
                    // check is skipped here for that reason.
                    if (IsShort)
                    {
                        NewPackageReceived.Invoke(e.Package);

                    }
                    else
                    {
                        // Close may have been called between queueing and dispatch, and packages
                        // that arrive in that window are dropped.
                        if (!IsManualClosing)
                        {
                            NewPackageReceived.Invoke(e.Package);
                        }
                        
                    }

                }
            });

            if (IsShort)
            {
                Close();
            }
        }

        /// <summary>
        /// Runs only if Dispose was never called, because Dispose suppresses finalization. It still
        /// calls Close.
        /// </summary>
        ~ClientSession()
        {
            OnDispose(false);
        }
    }
}
