// Stand-in for UnityEngine.Networking.DownloadHandler (Unity engine, not available here): holds the received bytes.
using System.Text;

namespace UnityEngine.Networking
{
    public partial class DownloadHandler : System.IDisposable
    {
        private byte[] mData;

        public byte[] data
        {
            get { return mData; }
        }

        public string text
        {
            get { return mData == null ? null : new UTF8Encoding(false).GetString(mData); }
        }

        public bool isDone { get; private set; }

        internal void SetData(byte[] bytes)
        {
            mData = bytes;
            isDone = true;
        }

        public void Dispose()
        {
        }
    }
}
