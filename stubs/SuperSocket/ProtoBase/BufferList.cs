// Stand-in for SuperSocket.ProtoBase's BufferList: the received segments handed to a filter.
using System;
using System.Collections.Generic;

namespace SuperSocket.ProtoBase
{
    public partial class BufferList : List<ArraySegment<byte>>
    {
        /// <summary>
        /// The number of bytes in all segments.
        /// </summary>
        public int Total
        {
            get
            {
                var total = 0;
                for (var i = 0; i < Count; i++)
                {
                    total += this[i].Count;
                }

                return total;
            }
        }

        public ArraySegment<byte> Last
        {
            get { return this[Count - 1]; }
        }

        /// <summary>
        /// Shortens the last segment to its first length bytes.
        /// </summary>
        public void SetLastItemLength(int length)
        {
            var last = Last;
            this[Count - 1] = new ArraySegment<byte>(last.Array, last.Offset, length);
        }
    }
}
