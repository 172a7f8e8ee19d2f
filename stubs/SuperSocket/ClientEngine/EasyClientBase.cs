// Stand-in for SuperSocket.ClientEngine's EasyClientBase: a client over the served AsyncTcpSession, whose connect
// is started here so that one completing at once is reported too.
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;

namespace SuperSocket.ClientEngine
{
    public abstract partial class EasyClientBase
    {
        // Callers read this field by reflection and cast it to AsyncTcpSession.
        private IClientSession m_Session;

        public bool NoDelay { get; set; }

        public bool IsConnected
        {
            get
            {
                var session = m_Session;
                return session != null && session.IsConnected;
            }
        }

        public Socket Socket
        {
            get
            {
                var session = m_Session;
                return session == null ? null : session.Socket;
            }
        }

        public event EventHandler Connected;

        public event EventHandler Closed;

        public event EventHandler<ErrorEventArgs> Error;

        /// <summary>
        /// Connects a new session; true once it is connected, false if it failed.
        /// </summary>
        public Task<bool> ConnectAsync(EndPoint remoteEndPoint)
        {
            var result = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
            var session = new ConnectingSession();
            session.NoDelay = NoDelay;
            session.Connected += (s, e) =>
            {
                if (s != m_Session)
                {
                    return;
                }

                result.TrySetResult(true);
                OnConnected();
            };
            session.Error += (s, e) =>
            {
                if (s != m_Session)
                {
                    return;
                }

                result.TrySetResult(false);
                OnError(e);
            };
            session.Closed += (s, e) =>
            {
                if (s != m_Session)
                {
                    return;
                }

                result.TrySetResult(false);
                OnClosed();
            };
            session.DataReceived += (s, e) =>
            {
                if (s == m_Session)
                {
                    OnDataReceived(e.Data, e.Offset, e.Length);
                }
            };

            m_Session = session;
            session.Connect(remoteEndPoint);
            return result.Task;
        }

        /// <summary>
        /// Sends the bytes; throws when there is no connected session.
        /// </summary>
        public void Send(byte[] data)
        {
            var session = m_Session;
            if (session == null || !session.IsConnected)
            {
                throw new Exception("The socket is not connected.");
            }

            session.Send(new ArraySegment<byte>(data, 0, data.Length));
        }

        /// <summary>
        /// Closes the session; true once it has closed, false if there was nothing to close.
        /// </summary>
        public Task<bool> Close()
        {
            var session = m_Session;
            if (session == null || !session.IsConnected)
            {
                return Task.FromResult(false);
            }

            var result = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
            session.Closed += (s, e) => result.TrySetResult(true);
            session.Close();
            return result.Task;
        }

        // The served Connect drops the completion when Socket.ConnectAsync finishes at once; this hands on both outcomes.
        // The served receive and Close share state without a lock, so both run here under one.
        private sealed class ConnectingSession : AsyncTcpSession
        {
            private readonly object mGate = new object();

            public override void Connect(EndPoint remoteEndPoint)
            {
                var e = new SocketAsyncEventArgs { RemoteEndPoint = remoteEndPoint };
                e.Completed += OnConnectCompleted;
                if (!Socket.ConnectAsync(SocketType.Stream, ProtocolType.Tcp, e))
                {
                    OnConnectCompleted(null, e);
                }
            }

            // The args go on to receive, so this handler leaves them first.
            private void OnConnectCompleted(object sender, SocketAsyncEventArgs e)
            {
                e.Completed -= OnConnectCompleted;
                lock (mGate)
                {
                    ProcessConnect(e.ConnectSocket, null, e, null);
                }
            }

            protected override void SocketEventArgsCompleted(object sender, SocketAsyncEventArgs e)
            {
                lock (mGate)
                {
                    base.SocketEventArgsCompleted(sender, e);
                }
            }

            public override void Close()
            {
                lock (mGate)
                {
                    base.Close();
                }
            }
        }

        protected abstract void OnDataReceived(byte[] data, int offset, int length);

        protected virtual void OnConnected()
        {
            var handler = Connected;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        protected virtual void OnClosed()
        {
            var handler = Closed;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        protected void OnError(ErrorEventArgs e)
        {
            var handler = Error;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        protected void OnError(Exception e)
        {
            OnError(new ErrorEventArgs(e));
        }
    }
}
