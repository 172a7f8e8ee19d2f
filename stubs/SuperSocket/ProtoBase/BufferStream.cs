// Stand-in for SuperSocket.ProtoBase's buffer stream and its GetBufferStream extension.
using System;
using System.Collections.Generic;
using System.IO;

namespace SuperSocket.ProtoBase
{
    /// <summary>
    /// Reads forward over a list of segments as if they were one run of bytes.
    /// </summary>
    public partial class BufferStream : IBufferStream
    {
        private readonly IList<ArraySegment<byte>> m_Segments;
        private readonly long m_Length;
        private int m_SegmentIndex;
        private int m_SegmentOffset;

        public BufferStream(IList<ArraySegment<byte>> segments)
        {
            m_Segments = segments;
            for (var i = 0; i < segments.Count; i++)
            {
                m_Length += segments[i].Count;
            }
        }

        public long Length
        {
            get { return m_Length; }
        }

        public int ReadByte()
        {
            while (m_SegmentIndex < m_Segments.Count)
            {
                var segment = m_Segments[m_SegmentIndex];
                if (m_SegmentOffset < segment.Count)
                {
                    return segment.Array[segment.Offset + m_SegmentOffset++];
                }

                m_SegmentIndex++;
                m_SegmentOffset = 0;
            }

            return -1;
        }

        public int Read(byte[] buffer, int offset, int count)
        {
            var read = 0;
            while (read < count && m_SegmentIndex < m_Segments.Count)
            {
                var segment = m_Segments[m_SegmentIndex];
                var size = Math.Min(count - read, segment.Count - m_SegmentOffset);
                if (size <= 0)
                {
                    m_SegmentIndex++;
                    m_SegmentOffset = 0;
                    continue;
                }

                Buffer.BlockCopy(segment.Array, segment.Offset + m_SegmentOffset, buffer, offset + read, size);
                m_SegmentOffset += size;
                read += size;
            }

            return read;
        }

        public int ReadInt32(bool littleEndian)
        {
            return (int)ReadUInt32(littleEndian);
        }

        public uint ReadUInt32(bool littleEndian)
        {
            uint value = 0;
            for (var i = 0; i < 4; i++)
            {
                var b = ReadByte();
                if (b < 0)
                {
                    throw new EndOfStreamException();
                }

                value = littleEndian ? value | ((uint)b << (8 * i)) : (value << 8) | (uint)b;
            }

            return value;
        }

        public IBufferStream Skip(int count)
        {
            var skipped = Read(new byte[count], 0, count);
            if (skipped < count)
            {
                throw new EndOfStreamException();
            }

            return this;
        }
    }

    public static partial class ReceiveFilterExtensions
    {
        public static IBufferStream GetBufferStream<TPackageInfo>(this IReceiveFilter<TPackageInfo> receiveFilter,
            IList<ArraySegment<byte>> data)
            where TPackageInfo : IPackageInfo
        {
            return new BufferStream(data);
        }
    }
}
