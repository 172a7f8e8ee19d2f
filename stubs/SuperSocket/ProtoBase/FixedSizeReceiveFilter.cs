// Stand-in for SuperSocket.ProtoBase's FixedSizeReceiveFilter<T>: emits a package once Size bytes are in.
namespace SuperSocket.ProtoBase
{
    public abstract partial class FixedSizeReceiveFilter<TPackageInfo> : IReceiveFilter<TPackageInfo>
        where TPackageInfo : IPackageInfo
    {
        private readonly int m_OriginalSize;

        protected FixedSizeReceiveFilter(int size)
        {
            m_OriginalSize = size;
            Size = size;
        }

        /// <summary>
        /// The number of bytes the next package needs, counted from the start of the data.
        /// </summary>
        protected int Size { get; private set; }

        public FilterState State { get; protected set; }

        /// <summary>
        /// Waits for Size bytes; the bytes past Size are left to the caller as rest.
        /// </summary>
        public virtual TPackageInfo Filter(BufferList data, out int rest)
        {
            rest = 0;
            var total = data.Total;
            if (total < Size)
            {
                return default(TPackageInfo);
            }

            if (total > Size)
            {
                rest = total - Size;
                data.SetLastItemLength(data.Last.Count - rest);
            }

            if (!CanResolvePackage(this.GetBufferStream(data)))
            {
                return default(TPackageInfo);
            }

            return ResolvePackage(this.GetBufferStream(data));
        }

        public virtual void Reset()
        {
            Size = m_OriginalSize;
            State = FilterState.Normal;
        }

        protected void ResetSize(int size)
        {
            Size = size;
        }

        protected virtual bool CanResolvePackage(IBufferStream bufferStream)
        {
            return true;
        }

        public abstract TPackageInfo ResolvePackage(IBufferStream bufferStream);
    }
}
