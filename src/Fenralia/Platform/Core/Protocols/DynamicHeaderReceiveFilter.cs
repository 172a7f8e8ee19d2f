/*
 * Splits a byte stream into packets whose header is either a 23-byte or a 10-byte layout, choosing
 * between them by a type byte. A state machine in CanResolvePackage first requires 4 bytes for the
 * sign, then 5 for the type byte, then enough bytes to reach the length field, and finally the
 * header plus the body. Each step raises the awaited size and returns false, so that call yields
 * no package and the next call works against the new size. Filter trims the buffered segments to
 * the awaited size and reports the excess through rest. Once the Body state confirms the whole
 * packet is present, ResolvePackage cuts the body out. State and lengths persist between calls
 * until Reset.
 */
using Blaze;
using Blaze.Logging;
using SuperSocket.ProtoBase;
using System;
using System.Collections.Generic;

namespace Fenralia.Platform.Core.Protocols
{
    public class DynamicHeaderReceiveFilter : FixedSizeReceiveFilter<PackageInfo>
    {
        private enum FilterState
        {
            Sign, //包头标识
            HeaderType,
            Header0,//大头
            Header1,//小头
            Body
        }

        private static readonly Log mLogger = LogManager.GetLogger(typeof(DynamicHeaderReceiveFilter));

        /// <summary>
        /// Body byte count read from the length field at offset 5. A value of zero makes
        /// ResolvePackage return the shared empty package.
        /// </summary>
        private int mBodyLength;
        /// <summary>
        /// Header length to skip before the body: 23 for type 0 and 10 for type 1. It is set at the
        /// same time as the Body state.
        /// </summary>
        private int mDynamicHeaderSize;
        private FilterState mFilterState;

        /// <summary>
        /// The first awaited size is 4 bytes, which holds only the sign.
        /// </summary>
        public DynamicHeaderReceiveFilter() : base(4)
        {

        }

        /// <summary>
        /// 解析出数据包
        /// </summary>
        /// <param name="data"></param>
        /// <param name="rest">返回剩余的字节数</param>
        /// <returns></returns>
        public override PackageInfo Filter(BufferList data, out int rest)
        {
            rest = 0;

            try
            {
                int dataLength = data.Total;
                if (dataLength < Size)
                {
                    return null;
                }

                // When more bytes are buffered than awaited, the excess goes back through rest and
                // the last segment is shortened so only Size bytes are parsed. Example: with Size
                // 5 and segments of 3 and 4 bytes, Total is 7, rest is 2, and redundance is 5 - (7
                // - 4) = 2, so the last segment keeps 2 bytes.
                if (dataLength > Size)
                {
                    rest = dataLength - Size;

                    int redundance = Size - (data.Total - data.Last.Count);
                    if (redundance > 0)
                    {
                        data.SetLastItemLength(redundance);
                    }
                }
                var bufferStream = this.GetBufferStream<PackageInfo>(data);
                // False here covers both an unfinished step and an error; in either case no
                // package is returned yet.
                if (!CanResolvePackage(bufferStream))
                {
                    return null;
                }
                return ResolvePackage(bufferStream);
            }
            catch (Exception ex)
            {
                // The exception is logged and swallowed, and the call yields no package.
                mLogger.Error("Filter 异常 " + ex.Message);
            }

            return null;
        }

        public override void Reset()
        {
            base.Reset();
            // Returns to the sign check so the next packet is parsed from its first byte.
            mFilterState = FilterState.Sign;
            mBodyLength = 0;
            mDynamicHeaderSize = 0;
        }


        public override PackageInfo ResolvePackage(IBufferStream bufferStream)
        {
            // A zero-length body yields the shared Empty instance without reading anything.
            if (mBodyLength == 0)
            {
                return PackageInfo.Empty;
            }
            try
            {

                // The stream starts at the packet's first byte, so the whole header is skipped.
                bufferStream.Skip(mDynamicHeaderSize);
                byte[] bytes = new byte[mBodyLength];
                bufferStream.Read(bytes, 0, bytes.Length);
                return new PackageInfo(bytes);
            }
            catch (Exception)
            {
                // A failed read marks the filter as errored and returns null.
                State = SuperSocket.ProtoBase.FilterState.Error;
            }
            return null;
        }

        protected override bool CanResolvePackage(IBufferStream bufferStream)
        {
            try
            {
                // Every state rereads from the packet start, which is why later states skip the
                // bytes already checked.
                if (mFilterState == FilterState.Sign)
                {
                    // The awaited size grows to 5 so that the next call also holds the type byte.
                    ResetSize(NetHead.SIGNLENGTH + NetHead.TYPELENGTH);
                    uint pSign = bufferStream.ReadUInt32(true);
                    if (pSign != 0xAABBCCDD)
                    {
                        mLogger.ErrorFormat("Invalid headsign -> 0x{0:X}", pSign);
                        State = SuperSocket.ProtoBase.FilterState.Error;
                        return false;
                    }

                    mFilterState = FilterState.HeaderType;
                    // Returning false after each state change makes every step a separate call
                    // against the new size.
                    return false;
                }

                if (mFilterState == FilterState.HeaderType)
                {
                    // Skips the sign that was validated in the previous state.
                    bufferStream.Skip(NetHead.INTLENGTH);
                    int headType = bufferStream.ReadByte();
                    if (headType == 0) //大头 23字节
                    {
                        mFilterState = FilterState.Header0;
                        // Type 0 awaits 22 bytes, which is more than the 9 needed to reach the
                        // length field at offset 5.
                        ResetSize(NetHead.PACKETHEADLENGTH - NetHead.TYPELENGTH);
                    }
                    else if (headType == 1) //小头 10字节
                    {
                        mFilterState = FilterState.Header1;
                        ResetSize(NetHead.PACKETHEAD2LENGTH);
                    }
                    else
                    {
                        State = SuperSocket.ProtoBase.FilterState.Error;
                        mLogger.Error("未知的包类型 -> " + headType);
                    }
                    return false;
                }

                if (mFilterState == FilterState.Header0)
                {
                    bufferStream.Skip(5);
                    mBodyLength = bufferStream.ReadInt32(true);
                    // The body plus its 23-byte header must fit within DEFAULT_MSG_MAX_SIZE;
                    // negative lengths are also rejected.
                    if (mBodyLength < 0 || mBodyLength > NetConstant.DEFAULT_MSG_MAX_SIZE - NetHead.PACKETHEADLENGTH)
                    {
                        mLogger.Error("无效的包体长度 -> " + mBodyLength);
                        State = SuperSocket.ProtoBase.FilterState.Error;
                        return false;
                    }

                    // Example: a 100-byte body makes the awaited size 123.
                    ResetSize(NetHead.PACKETHEADLENGTH + mBodyLength);
                    mFilterState = FilterState.Body;

                    mDynamicHeaderSize = NetHead.PACKETHEADLENGTH;
                    return false;
                }

                if (mFilterState == FilterState.Header1)
                {
                    bufferStream.Skip(5);
                    mBodyLength = bufferStream.ReadInt32(true);
                    if (mBodyLength < 0 || mBodyLength > NetConstant.DEFAULT_MSG_MAX_SIZE - NetHead.PACKETHEAD2LENGTH)
                    {
                        mLogger.Error("无效的包体长度 -> " + mBodyLength);
                        State = SuperSocket.ProtoBase.FilterState.Error;
                        return false;
                    }

                    // Example: a 100-byte body makes the awaited size 110.
                    ResetSize(NetHead.PACKETHEAD2LENGTH + mBodyLength);
                    mFilterState = FilterState.Body;

                    mDynamicHeaderSize = NetHead.PACKETHEAD2LENGTH;
                    return false;
                }

                // In the Body state, the package is ready only once both the header and the body
                // are buffered.
                if (bufferStream.Length < mDynamicHeaderSize + mBodyLength)
                {
                    return false;
                }

                return true;

            }
            catch (Exception ex)
            {
                mLogger.Error("[Package1]解析包出错：" + ex.Message + " Stack=" + ex.StackTrace);
                State = SuperSocket.ProtoBase.FilterState.Error;
            }
            return false;
        }

    }
}
