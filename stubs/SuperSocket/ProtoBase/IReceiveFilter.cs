// Stand-in for SuperSocket.ProtoBase's IReceiveFilter<T>: turns received bytes into packages.
namespace SuperSocket.ProtoBase
{
    public interface IReceiveFilter<out TPackageInfo>
        where TPackageInfo : IPackageInfo
    {
        /// <summary>
        /// Filters the received data. Returns a package or null; rest is the number of bytes at the
        /// end of data that this call did not take.
        /// </summary>
        TPackageInfo Filter(BufferList data, out int rest);

        /// <summary>
        /// The filter to use after this one has returned a package (null keeps this one).
        /// </summary>
        IReceiveFilter<TPackageInfo> NextReceiveFilter { get; }

        FilterState State { get; }

        void Reset();
    }
}
