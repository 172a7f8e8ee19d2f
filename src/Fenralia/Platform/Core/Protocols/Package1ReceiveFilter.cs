/*
 * Splits a stream into packets that use the fixed 23-byte header. The base filter hands the header
 * to GetBodyLengthFromHeader, which records the body length. It then passes the header plus the
 * body to ResolvePackage, which rereads the length, checks it against the recorded value and
 * returns the body bytes. Reset clears the recorded length between packets.
 */
using Blaze;
using Blaze.Logging;
using InOutStream;
using SuperSocket.ProtoBase;
using System;
using System.Collections.Generic;

namespace Fenralia.Platform.Core.Protocols
{
    public class Package1ReceiveFilter : FixedHeaderReceiveFilter<PackageInfo>
    {
        private static readonly Log mLogger = LogManager.GetLogger(typeof(Package1ReceiveFilter));

        private int mBodyLength = 0;
        public Package1ReceiveFilter() : base(NetHead.PACKETHEADLENGTH)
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
                return PackageInfo.Empty;
            }
            try
            {
                bufferStream.Skip(5);
                int pPacketLen = bufferStream.ReadInt32(true);
                // A zero length in the header yields the shared empty package.
                if (pPacketLen == 0)
                {
                    return PackageInfo.Empty;
                }
                // A length that differs from the one recorded by GetBodyLengthFromHeader puts the
                // filter in its error state.
                if (pPacketLen < 0 || pPacketLen != mBodyLength)
                {
                    State = FilterState.Error;
                    return null;
                }
                // Skips the remaining 14 header bytes (three ints and two bytes) so that the read
                // starts at the body.
                bufferStream.ReadInt32(true);
                bufferStream.ReadInt32(true);
                bufferStream.ReadInt32(true);
                bufferStream.ReadByte();
                bufferStream.ReadByte();

                byte[] bytes = new byte[pPacketLen];
                bufferStream.Read(bytes, 0, bytes.Length);
                return new PackageInfo(bytes);
            }
            catch (Exception ex)
            {
                mLogger.Error("[Package1]解析包出错：" + ex.Message + " Stack=" + ex.StackTrace);
            }
            return null;
        }

        protected override int GetBodyLengthFromHeader(IBufferStream bufferStream, int length)
        {
            bufferStream.Skip(5);
            mBodyLength = bufferStream.ReadInt32(true);
            // Rejects negative lengths and lengths that would push the header plus body past
            // DEFAULT_MSG_MAX_SIZE; the stored length is then zeroed and 0 is returned with the
            // filter in error.
            if (mBodyLength < 0 || mBodyLength > NetConstant.DEFAULT_MSG_MAX_SIZE - NetHead.PACKETHEADLENGTH)
            {
                mLogger.Error("[Package1]无效的包体长度 -> " + mBodyLength);
                State = FilterState.Error;
                mBodyLength = 0;
            }
            return mBodyLength;
        }
    }
}
