// Stand-in for SuperSocket.ClientEngine's EasyClient<T>: runs received bytes through a receive filter.
using System;
using SuperSocket.ProtoBase;

namespace SuperSocket.ClientEngine
{
    public partial class EasyClient<TPackageInfo> : EasyClientBase
        where TPackageInfo : IPackageInfo
    {
        private readonly object m_ReceiveLock = new object();
        private IReceiveFilter<TPackageInfo> m_ReceiveFilter;
        // Bytes received and not yet taken by a package, from the start of the current package.
        private byte[] m_Cache = new byte[1024];
        private int m_CacheLength;

        public event EventHandler<PackageEventArgs<TPackageInfo>> NewPackageReceived;

        public virtual void Initialize(IReceiveFilter<TPackageInfo> receiveFilter)
        {
            m_ReceiveFilter = receiveFilter;
        }

        protected override void OnDataReceived(byte[] data, int offset, int length)
        {
            lock (m_ReceiveLock)
            {
                append(data, offset, length);
                var lastRest = -1;
                while (m_CacheLength > 0)
                {
                    var list = new BufferList();
                    list.Add(new ArraySegment<byte>(m_Cache, 0, m_CacheLength));
                    int rest;
                    var package = m_ReceiveFilter.Filter(list, out rest);
                    if (m_ReceiveFilter.State == FilterState.Error)
                    {
                        m_CacheLength = 0;
                        OnError(new Exception("The receive filter is in error state."));
                        Close();
                        return;
                    }

                    if (package != null)
                    {
                        // The package took everything before the rest.
                        Buffer.BlockCopy(m_Cache, m_CacheLength - rest, m_Cache, 0, rest);
                        m_CacheLength = rest;
                        m_ReceiveFilter.Reset();

                        lastRest = -1;
                        onPackage(package);
                        continue;
                    }

                    // A null result with rest means the filter has moved on to a new size and reads
                    // the same bytes again; the same rest twice means it waits for more data.
                    if (rest <= 0 || rest == lastRest)
                    {
                        break;
                    }

                    lastRest = rest;
                }
            }
        }

        protected override void OnClosed()
        {
            lock (m_ReceiveLock)
            {
                m_CacheLength = 0;
                if (m_ReceiveFilter != null)
                {
                    m_ReceiveFilter.Reset();
                }
            }

            base.OnClosed();
        }

        private void append(byte[] data, int offset, int length)
        {
            if (m_CacheLength + length > m_Cache.Length)
            {
                Array.Resize(ref m_Cache, Math.Max(m_Cache.Length * 2, m_CacheLength + length));
            }

            Buffer.BlockCopy(data, offset, m_Cache, m_CacheLength, length);
            m_CacheLength += length;
        }

        private void onPackage(TPackageInfo package)
        {
            var handler = NewPackageReceived;
            if (handler != null)
            {
                handler(this, new PackageEventArgs<TPackageInfo>(package));
            }
        }
    }
}
