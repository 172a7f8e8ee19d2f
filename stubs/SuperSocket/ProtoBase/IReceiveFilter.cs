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

        FilterState State { get; }

        void Reset();
    }
}
