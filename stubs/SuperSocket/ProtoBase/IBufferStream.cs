// Stand-in for SuperSocket.ProtoBase's IBufferStream: reads values across received segments.
namespace SuperSocket.ProtoBase
{
    public interface IBufferStream
    {
        long Length { get; }

        int ReadByte();

        int Read(byte[] buffer, int offset, int count);

        int ReadInt32(bool littleEndian);

        uint ReadUInt32(bool littleEndian);

        IBufferStream Skip(int count);
    }
}
