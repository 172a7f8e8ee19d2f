// Stand-in for UnityEngine.TextAsset (Unity engine, not available here): the bytes of a text or binary resource.
using System.Text;

namespace UnityEngine
{
    public partial class TextAsset : Object
    {
        private readonly byte[] mBytes;

        public TextAsset(byte[] bytes)
        {
            mBytes = bytes ?? new byte[0];
        }

        public byte[] bytes
        {
            get { return mBytes; }
        }

        public string text
        {
            get { return new UTF8Encoding(false).GetString(mBytes).TrimStart('\uFEFF'); }
        }
    }
}
