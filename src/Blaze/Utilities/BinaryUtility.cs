/*
 * Compares two byte arrays by content. The same reference, including both null, is equal; one null
 * or differing lengths is not. Otherwise bytes are compared in order until the first mismatch.
 */
namespace Blaze.Utilities
{
    public static class BinaryUtility
    {
        public static bool AreEqual(byte[] a, byte[] b)
        {
            if (a == b)
            {
                return true;
            }

            if (a == null || b == null)
            {
                return false;
            }

            if (a.Length != b.Length)
            {
                return false;
            }

            for (int i = 0; i < a.Length; i++)
            {
                if (a[i] != b[i])
                {
                    return false;
                }
            }

            return true;
        }
    }
}
