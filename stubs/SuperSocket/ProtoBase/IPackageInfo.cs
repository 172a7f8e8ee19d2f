// Stand-in for SuperSocket.ProtoBase's IPackageInfo: the marker interface of a received package.
namespace SuperSocket.ProtoBase
{
    public interface IPackageInfo
    {
    }
}
