/*
 * Static string helpers meant to be registered with XLua, so Lua code can call .NET string
 * operations: containment, formatting, width counting, substrings, regex matching and UTF-8
 * decoding.
 */
using System.Text;
using System.Text.RegularExpressions;

namespace Blaze.LuaExtensions
{
    /// <summary>字符串处理的一些用着比较方便的小函数，为了方便注册到XLua中。</summary>
    public static class StringUtility
    {
        public static bool Contains(string input, string find) {
            // A null input counts as containing nothing instead of throwing.
            if (input == null) {
                return false;
            }

            return input.Contains(find);
        }

        public static string Format(string format, params object[] args)
        {
            return string.Format(format, args);
        }

        /// <summary>得到字符串占位个数，一个汉字占2个，一个英文数字占1个。</summary>
        public static int GetByteCount(string input)
        {
            // A null string has width 0.
            if (input == null) {
                return 0;
            }

            int byteCount = 0;
            for (int i = 0; i < input.Length; i++) {
                // Code units below 256 count 1 and all others count 2; for example, "ab中" gives 1
                // + 1 + 2 = 4.
                if (input[i] < 256) {
                    ++byteCount;
                } else {
                    byteCount += 2;
                }
            }

            return byteCount;
        }

        public static int GetLength(string input) {
            return input.Length;
        }

        public static string GetString(byte[] array) {
            return Encoding.UTF8.GetString(array);
        }

        /// <summary>
        /// Takes the pattern first and the input second, the reverse of Regex.IsMatch's order.
        /// </summary>
        public static bool RegexMatch(string pattern, string input) {
            return Regex.IsMatch(input, pattern);
        }

        public static string Substring(string input, int startIndex) {
            return input.Substring(startIndex);
        }

        public static string Substring(string input, int startIndex, int length) {
            return input.Substring(startIndex, length);
        }
    }
}
