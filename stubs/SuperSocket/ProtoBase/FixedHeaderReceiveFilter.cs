// Stand-in for SuperSocket.ProtoBase's FixedHeaderReceiveFilter<T>: a fixed-size header that gives the body length.
namespace SuperSocket.ProtoBase
{
    public abstract partial class FixedHeaderReceiveFilter<TPackageInfo> : FixedSizeReceiveFilter<TPackageInfo>
        where TPackageInfo : IPackageInfo
    {
        private readonly int m_HeaderSize;
        private bool m_FoundHeader;

        protected FixedHeaderReceiveFilter(int headerSize)
            : base(headerSize)
        {
            m_HeaderSize = headerSize;
        }

        /// <summary>
        /// Reads the body length from the header once; the package is then header plus body,
        /// handed whole to ResolvePackage.
        /// </summary>
        protected override bool CanResolvePackage(IBufferStream bufferStream)
        {
            if (m_FoundHeader)
            {
                return true;
            }

            var bodyLength = GetBodyLengthFromHeader(bufferStream, m_HeaderSize);
            if (State == FilterState.Error)
            {
                return false;
            }

            m_FoundHeader = true;
            if (bodyLength <= 0)
            {
                return true;
            }

            ResetSize(m_HeaderSize + bodyLength);
            return false;
        }

        public override void Reset()
        {
            base.Reset();
            m_FoundHeader = false;
        }

        protected abstract int GetBodyLengthFromHeader(IBufferStream bufferStream, int length);
    }
}
