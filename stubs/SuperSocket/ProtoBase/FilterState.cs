// Stand-in for SuperSocket.ProtoBase's FilterState: whether a receive filter can go on.
namespace SuperSocket.ProtoBase
{
    public enum FilterState : byte
    {
        Normal = 0,
        Error = 1
    }
}
