/*
 * Performs the same two-step parse as Package1ReceiveFilter, but for the 10-byte header.
 * GetBodyLengthFromHeader reads and bounds the length at offset 5. ResolvePackage rereads that
 * length, consumes the trailing method byte and returns the body.
 */
using Blaze;
using Blaze.Logging;
using SuperSocket.ProtoBase;
using System;

namespace Fenralia.Platform.Core.Protocols
{
    public class Package2ReceiveFilter : FixedHeaderReceiveFilter<PackageInfo>
    {
        private static readonly Log mLogger = LogManager.GetLogger(typeof(Package2ReceiveFilter));

        private int mBodyLength = 0;
        public Package2ReceiveFilter() : base(NetHead.PACKETHEAD2LENGTH)
        {

        }

        public override void Reset()
        {
            base.Reset();
            mBodyLength = 0;
        }

        public override PackageInfo ResolvePackage(IBufferStream bufferStream)
        {
            if (mBodyLength == 0)
            {
                // A zero recorded length yields the shared empty package without reading.
                return PackageInfo.Empty;
            }
            try
            {
                bufferStream.Skip(5);

                int pPacketLen = bufferStream.ReadInt32(true);
                // Consumes the method byte, the last header byte, so that the body read starts at
                // offset 10.
                bufferStream.ReadByte();
                // A mismatch with the length recorded from the header puts the filter in its error
                // state.
                if (pPacketLen < 0 || pPacketLen != mBodyLength)
                {
                    State = FilterState.Error;
                    return null;
                }

                byte[] bytes = new byte[pPacketLen];
                bufferStream.Read(bytes, 0, bytes.Length);
                return new PackageInfo(bytes);
            }
            catch (Exception ex)
            {
                mLogger.Error("[Package2]解析包出错：" + ex.Message + " Stack=" + ex.StackTrace);
            }
            return null;
        }

        protected override int GetBodyLengthFromHeader(IBufferStream bufferStream, int length)
        {
            bufferStream.Skip(5);
            mBodyLength = bufferStream.ReadInt32(true);
            // Lengths below zero or beyond DEFAULT_MSG_MAX_SIZE minus the 10-byte header are
            // zeroed and put the filter in error.
            if (mBodyLength < 0 || mBodyLength > NetConstant.DEFAULT_MSG_MAX_SIZE - NetHead.PACKETHEAD2LENGTH)
            {
                mLogger.Error("[Package2]无效的包体长度 -> " + mBodyLength);
                State = FilterState.Error;
                mBodyLength = 0;
            }
            return mBodyLength;
        }
    }
}
