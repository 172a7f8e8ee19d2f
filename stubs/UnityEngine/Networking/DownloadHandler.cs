// Stand-in for UnityEngine.Networking.DownloadHandler (Unity engine, not available here): holds the received bytes.
namespace UnityEngine.Networking
{
    public partial class DownloadHandler
    {
        private byte[] mData;

        public byte[] data
        {
            get { return mData; }
        }

        internal void SetData(byte[] bytes)
        {
            mData = bytes;
        }
    }
}
