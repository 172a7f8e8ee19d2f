/*
 * Turns received bytes into one PackageInfo that holds them unchanged, with no header read or
 * checked. Filter joins every segment of a BufferList into a new array, and ResolvePackage takes
 * whatever remains in a buffer stream, so each call yields one package, whose RawData may be
 * empty.
 */
using SuperSocket.ProtoBase;

namespace Fenralia.Platform.Core.Protocols
{
    /// <summary>
    /// 动态包头解析方法
    /// </summary>
    public class RawDataReceiveFilter : IReceiveFilter
    {
        /// <summary>
        /// 处理收到的消息数组
        /// </summary>
        /// <param name="bufferList"></param>
        /// <param name="rest"></param>
        /// <returns></returns>
        public PackageInfo Filter(BufferList bufferList, out int rest)
        {
            var total = 0;

            foreach (var buffer in bufferList)
            {
                total += buffer.Count;
            }

            // The array is sized from the summed counts, e.g. segments of 3 and 5 bytes give an
            // 8-byte array, with the second segment copied starting at index 3.
            byte[] byteArray = new byte[total];

            var copyIndex = 0;

            for (var i = 0; i < bufferList.Count; i++)
            {
                var dataSegment = bufferList[i];

                System.Buffer.BlockCopy(dataSegment.Array, dataSegment.Offset, byteArray, copyIndex, dataSegment.Count);

                copyIndex += dataSegment.Count;
            }

            // Zero leftover: every byte handed in counts as consumed.
            rest = 0;

            return new PackageInfo
            {
                RawData = byteArray
            };
        }

        /// <summary>
        /// 重置时调用
        /// </summary>
        public void Reset()
        {
            Debuger.LogError("重置这个玩意");
        }

        /// <summary>
        /// 解析包数据
        /// </summary>
        /// <param name="stream"></param>
        /// <returns></returns>
        public PackageInfo ResolvePackage(IBufferStream stream)
        {
            byte[] last = stream.ReadRemain();

            return new PackageInfo
            {
                RawData = last
            };
        }
    }
}
