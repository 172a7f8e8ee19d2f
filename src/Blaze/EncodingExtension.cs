using System.Text;

namespace Blaze
{
    /// <summary>
    /// The encodings the codecs share. GB2312 is code page 936, registered by the runtime's code
    /// page provider.
    /// </summary>
    public static class EncodingExtension
    {
        public static readonly Encoding GB2312 = Encoding.GetEncoding(936);

        public static readonly Encoding UTF8 = Encoding.UTF8;

        public static readonly Encoding UTF8NoBom = new UTF8Encoding(false);
    }
}
