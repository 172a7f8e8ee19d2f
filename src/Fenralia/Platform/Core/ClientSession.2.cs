using System;
using System.Collections.Generic;
using System.Threading;
using System.Text;
using System.Net;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Net.Sockets;
using System.IO;
using System.Linq;
using Fenralia.Platform.Core.Protocols;

namespace Fenralia.Platform.Core
{
    /// <summary>
    /// 会话
    /// </summary>
    public partial class ClientSession : IDisposable
    {
        //存储待发送的内部消息
        List<ArraySegment<byte>> m_SendingTransList { get; set; }
        //存储待发送的消息
        List<ArraySegment<byte>> m_SendingAppList { get; set; }

        // package id
        private byte m_NewPackNO;
        //专用剩余空间
        byte[] SpecialOffsetSpace;
        int SpecialOffsetSpaceReadIndex;
        int SpecialOffsetSpaceLength;
        // 接收buffer
        byte[] m_ReceiveBuffer;
        int m_ReceiveBufferReadIndex;
        int m_ReceiveBufferLength;
        //本地消息
        byte[] m_LocalBuffer;
        private CancellationToken m_CancelToken;
        private CancellationTokenSource m_CancelTokenSource;
        // 连续关闭计数
        private int m_ContinuousCloseCount;
        uint m_SpecialHead;

        uint m_WaitingFor_RECONNECT_HEAD;
        byte m_ReConnectionTimes;

        /// <summary>
        /// 连接关闭
        /// </summary>
        public event EventHandler Closed;

        /// <summary>
        /// 连接成功
        /// </summary>
        public event EventHandler Connected;

        /// <summary>
        /// 发生错误
        /// </summary>
        public event EventHandler Error;

        /// <summary>
        /// 收到新的数据包
        /// </summary>
        public event Action<PackageInfo> NewPackageReceived;

        /// <summary>
        /// 是否短连接
        /// </summary>
        public bool IsShort { get; set; }

        /// <summary>
        /// 是否正在主动关闭
        /// </summary>
        public bool IsManualClosing { get; private set; }

        /// <summary>
        /// 最后一次错误信息
        /// </summary>
        public string LastError { get; private set; }

        /// <summary>
        /// 远端地址
        /// </summary>
        public IPEndPoint RemoteEndPoint { get; private set; }

        public ClientSession()
        {
            m_LocalBuffer = new byte[NetConstant.DEFAULT_MSG_MAX_SIZE];

            // 创建缓存

            m_SendingAppList = new List<ArraySegment<byte>>();
            m_SendingTransList = new List<ArraySegment<byte>>();

            m_ReceiveBuffer = new byte[NetConstant.DEFAULT_MSG_MAX_SIZE];
            m_ReceiveBufferLength = 0;
            m_ReceiveBufferReadIndex = 0;

            IsShort = false;
            LocalEndPoint = null;
            RemoteEndPoint = null;
            
        }

        /// <summary>
        /// 连接制定的网络地址
        /// </summary>
        /// <param name="addr"></param>
        /// <param name="port"></param>
        public bool BeginConnect(string addr, int port)
        {
            if (IsDisposed)
            {
                LastError = "session disponsed";
                return false;
            }

            var remoteEndPoint = new IPEndPoint(IPAddress.Any, 0);
            m_ConnectSuccess = false;

            if (IPAddress.TryParse(addr, out IPAddress ipAddr))
            {
                // 已经作为ip解析成功
                remoteEndPoint = new IPEndPoint(ipAddr, port);
            }
            else
            {
                // 通过域名解析ip
                IPAddress[] ipAddrs;
                try
                {
                    ipAddrs = Dns.GetHostAddresses(addr);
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

#if UNITY_IOS
                {
                    AddressFamily family = AddressFamily.InterNetwork;
                    try
                    {
                        using (var socket = new Socket(AddressFamily.InterNetworkV6, SocketType.Stream, ProtocolType.Tcp))
                        {
                            socket.Connect(ipAddrs, port);
                            family = AddressFamily.InterNetworkV6;
                        }
                    }
                    catch (Exception e)
                    {

                    }

                    ipAddrs = Dns.GetHostAddresses(addr);//重新获取一遍
                    ipAddrs = ipAddrs.Where(a => a.AddressFamily == family)
                                        .ToArray();

                    if (ipAddrs.Length == 0)
                    {
                        
                        LastError = "connect failed. host address not exist or cannot be resolve for ipv6";
                        return false;
                    }
                }
#endif

                remoteEndPoint = new IPEndPoint(ipAddrs[0], port);
            }

            //初始化socket
            try
            {
                m_SendEventArgs = new SocketAsyncEventArgs();
                m_SendEventArgs.Completed += new EventHandler<SocketAsyncEventArgs>(OnSendCompleted);

                m_ReceiveEventArgs = new SocketAsyncEventArgs();
                m_ReceiveEventArgs.Completed += new EventHandler<SocketAsyncEventArgs>(OnReceiveCompleted);

                // 连接事件
                SocketAsyncEventArgs connectArgs = new SocketAsyncEventArgs { RemoteEndPoint = remoteEndPoint };

                connectArgs.Completed += new EventHandler<SocketAsyncEventArgs>(OnConnectCompleted);

                Client = new Socket(remoteEndPoint.AddressFamily, SocketType.Stream, ProtocolType.Tcp);

                if (Client.ConnectAsync(connectArgs) == false)
                {
                    if (connectArgs.SocketError != SocketError.Success)
                    {
                        throw new SocketException((int)connectArgs.SocketError);
                    }

                    m_ConnectSuccess = true;
                    OnConnected();
                    OnReceiveStarted();
                }
                return true;
            }
            catch (Exception e)
            {
                LastError = e.Message;
                if (Client != null)
                {
                    Client.Dispose();
                }
                return false;
            }
        }

        /// <summary>
        /// 连接制定的网络地址
        /// </summary>
        /// <param name="addr"></param>
        /// <param name="port"></param>
        public void BeginConnectForIOS(string addr, int port)
        {
            if (IsDisposed)
            {
                LastError = "session disponsed";
                return;
            }

            var remoteEndPoint = new IPEndPoint(IPAddress.Any, 0);
            m_ConnectSuccess = false;

            if (IPAddress.TryParse(addr, out IPAddress ipAddr))
            {
                // 已经作为ip解析成功
                remoteEndPoint = new IPEndPoint(ipAddr, port);
            }
            else
            {
                // 通过域名解析ip
                IPAddress[] ipAddrs;
                try
                {
                    ipAddrs = Dns.GetHostAddresses(addr);
                }
                catch (Exception e)
                {
                    LastError = e.Message;
                    return;
                }

                if (null == ipAddrs || ipAddrs.Length == 0)
                {
                    LastError = "connect failed. host address not exist or cannot be resolve";
                    return;
                }

                AddressFamily family = AddressFamily.InterNetwork;
                try
                {
                    using (var socket = new Socket(AddressFamily.InterNetworkV6, SocketType.Stream, ProtocolType.Tcp))
                    {
                        socket.Connect(ipAddrs, port);
                        family = AddressFamily.InterNetworkV6;
                    }
                }
                catch (Exception e)
                {

                }

                ipAddrs = Dns.GetHostAddresses(addr);//重新获取一遍
                ipAddrs = ipAddrs.Where(a => a.AddressFamily == family)
                                    .ToArray();

                if (ipAddrs.Length == 0)
                {
                    LastError = "connect failed. host address not exist or cannot be resolve for ipv6";
                    return;
                }

                remoteEndPoint = new IPEndPoint(ipAddrs[0], port);
            }

            //初始化socket
            try
            {
                Client = new Socket(remoteEndPoint.AddressFamily, SocketType.Stream, ProtocolType.Tcp);

                m_SendEventArgs = new SocketAsyncEventArgs();
                m_SendEventArgs.Completed += new EventHandler<SocketAsyncEventArgs>(OnSendCompleted);

                m_ReceiveEventArgs = new SocketAsyncEventArgs();
                m_ReceiveEventArgs.Completed += new EventHandler<SocketAsyncEventArgs>(OnReceiveCompleted);

                // 连接事件
                SocketAsyncEventArgs connectArgs = new SocketAsyncEventArgs { RemoteEndPoint = remoteEndPoint };

                connectArgs.Completed += new EventHandler<SocketAsyncEventArgs>(OnConnectCompleted);

                if (Client.ConnectAsync(connectArgs) == false)
                {
                    if (connectArgs.SocketError != SocketError.Success)
                    {
                        throw new SocketException((int)connectArgs.SocketError);
                    }

                    m_ConnectSuccess = true;
                    OnConnected();
                    OnReceiveStarted();
                }
            }
            catch (Exception e)
            {
                LastError = e.Message;
                if (Client != null)
                {
                    Client.Dispose();
                }
            }
        }

        /// <summary>
        /// 断开连接，释放所有资源
        /// </summary>
        public void Close()
        {
            if (IsDisposed)
            {
                return;
            }

            OnClosed();

            IsManualClosing = true;
            if (Client != null)
            {
                Client.Close();
            }

            Dispose();
            
            if(m_CancelTokenSource != null)
            {
                m_CancelTokenSource.Cancel();
                m_CancelTokenSource.Dispose();
                m_CancelTokenSource = null;
            }

            m_SendOrReceiveLock.Free();

            lock (m_SendingAppList)
            {
                m_SendingAppList.Clear();
            }
            lock (m_SendingTransList)
            {
                m_SendingTransList.Clear();
            }

            m_ReceiveBufferReadIndex = 0;
            m_ReceiveBufferLength = 0;
            SpecialOffsetSpaceReadIndex = 0;
            SpecialOffsetSpaceLength = 0;

            m_ReconnectState = ReconnectState.NoReconnect;
            ReConnectionTimes = 0;
            m_SpecialHead = NetConstant.PACKHEAD;
            CurConnToken = 0;
            m_RestConnGetSeriel.Clear();

            IsShort = false;
            ReConnectionTimes = 0;

            LocalEndPoint = null;
            RemoteEndPoint = null;
            HeadChunk = null;


            m_NewPackNO = 0;
            LastRecvedNO = 0;
            TriggerReconnection = false;
            m_ReceiveBuffer = null;
            m_LocalBuffer = null;
        }

        /// <summary>
        /// 收集debug信息（线程不安全的方法，请确保测试时候精确调用）
        /// </summary>
        /// <returns></returns>
        public string CollectDebugInfo()
        {
            StringBuilder report = new StringBuilder();
            report.Append("---------------BaseClientSession Debug Report BEGIN-----------\n");
            report.Append(string.Concat("debug info from thread[", System.Threading.Thread.CurrentThread.ManagedThreadId.ToString(), "] at ", System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fffffff"), "\n"));
            report.Append("Send Application queue : " + m_SendingAppList.Count + "\n");
            report.Append("Send Transport queue: " + m_SendingTransList.Count + "\n");



            report.Append("ServiceName: " + this.GetType().Name + "\n");
            report.Append(string.Concat("Client session is connected. RemoteEndPoint = ", RemoteEndPoint, "LocalEndPoint = ", LocalEndPoint, "\n"));
            report.Append("ManualClosing = " + this.IsManualClosing + "\n");
            report.Append("---------------BaseClientSession Debug Report END-------------\n");
            return report.ToString();
        }
    }
}
