using System.IO.Hashing;
using System.Text;

namespace Blaze.Utilities
{
    /// <summary>
    /// The path hash of the content store: XXH64 of the path's UTF-8 bytes with seed 0.
    /// </summary>
    public static class XXHash64
    {
        public static ulong Hash(string text)
        {
            return XxHash64.HashToUInt64(Encoding.UTF8.GetBytes(text));
        }
    }
}
