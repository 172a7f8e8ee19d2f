/*
 * Carries one received packet body as an OutStream over its bytes.
 */
using InOutStream;
using SuperSocket.ProtoBase;

namespace Fenralia.Platform.Core.Protocols
{
    public class PackageInfo : IPackageInfo
    {
        /// <summary>
        /// Created by the private constructor, so its Stream is null; the filters return it for
        /// zero-length bodies.
        /// </summary>
        public static readonly PackageInfo Empty = new PackageInfo();

        public OutStream Stream { get; private set; }
        public PackageInfo(byte[] data)
        {
            Stream = new OutStream(data);
        }

        public PackageInfo(byte[] buffer, int offset, int length)
        {
            Stream = new OutStream(buffer, offset, length);
        }
        private PackageInfo()
        {

        }


    }


}
