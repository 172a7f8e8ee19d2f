/*
 * Static helpers for the platform layer: timestamps against a fixed epoch, MD5 hex digests, IPv4
 * formatting, date parsing, emoji removal, zlib decompression of InStream data and hex-to-text
 * parsing. The methods share no state beyond read-only statics.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using Ionic.Zlib;
using InOutStream;
using Blaze;
using UnityEngine;

namespace Fenralia.Platform
{
    /// <summary>
    /// 工具类
    /// </summary>
    public static class Utility
    {
        // The pattern is written in UTF-8 bytes, so text is matched as its UTF-8 bytes, one char per byte.
        private static readonly Encoding mByteChars = Encoding.GetEncoding("iso-8859-1");

        /// <summary>
        /// Matches runs of one or more of the listed byte sequences. It is applied to the
        /// byte-per-char text made with mByteChars.
        /// </summary>
        private static readonly Regex mEmojiStrippingRegex =
        new Regex("" +
                  "(\\xE2\\x9C\\xB6\\xEF\\xB8\\x8F)|" +
                  "(\\xE2\\x98(\\x80|\\x81|\\x82|\\x85|\\x9D|\\xBA|\\xBB)\\xEF\\xB8\\x8F)|" +
                  "([\\x18\\x23]\\xEF\\xB8\\x8F\\xE2\\x83\\xA3)|" +
                  "(\\xF0\\x9F((\\x85(\\xB0|\\xB1|\\xBE|\\xBF)\\xEF\\xB8\\x8F)|(\\xA4(\\x96|\\x97|\\x98|\\x99|\\x9A))|(\\x85(\\xB0|\\xB1|\\xBE|\\xBF))|(\\x80(\\^|\\x84|\\x85|\\x86|\\x87|\\x88|\\x89|\\x8C|\\x8D|\\x8E|\\x8F|\\x90|\\x91|\\x92|\\x93|\\x95|\\x97|\\x98|\\x99|\\x9A|\\x9B|\\x9C|\\x9D|\\x9E|\\x9F|\\xB4|\\xB5|\\xB6|\\xB7|\\xB8|\\xB9|\\xBA|\\xBB|\\xBC|\\xBD|\\xBE|\\xBF|\\x81|\\x82|\\x83|\\x9B|\\x90|\\x91|\\x92|\\x93|\\xA0|\\xA1|\\xA2|\\xA3))|(\\x82(\\x80|\\x81|\\x82|\\x83|\\x84|\\x85|\\x86|\\x87|\\x88|\\x89|\\x8A|\\x8B|\\x8C|\\x8D|\\x8E|\\x8F|\\x9B|\\x90|\\x91|\\x92|\\x93|\\x94|\\x95|\\x96|\\x97|\\x98|\\x99|\\x9A|\\x9B|\\x9C|\\x9D|\\x9E|\\x9F|\\xA0|\\xA1))|(\\x83(\\x8F|\\x90|\\x91|\\x94|\\x95|\\x96|\\x97|\\x98|\\x99|\\x9A|\\x9B|\\x9C|\\x9D|\\x9E|\\x9F))|(\\x84(\\x80|\\x81|\\x82|\\x83|\\x84|\\x85|\\x86|\\x87|\\x88|\\x89|\\x8B|\\x8C|\\x8D|\\x8E|\\x8F|\\x90|\\x99|\\xA0|\\xA1|\\xA2|\\xA3|\\xBF))|(\\x85(\\x80|\\x81|\\x82|\\x83|\\x84|\\x85|\\x86|\\x87|\\x88|\\x89|\\x90|\\x91|\\x92|\\x93|\\x94|\\x96|\\x97|\\x98|\\x99|\\x9A|\\x9B|\\x9C|\\x9D|\\x9E|\\x9F))|(\\x86[\\x8E-\\x93])|(\\x87(\\x80|\\x81|\\x82|\\x83|\\x84|\\x85))|(\\x88(\\x80|\\x81|\\x82|\\x83|\\x84|\\x85|\\x96|\\x97|\\x9A|\\x9B|\\xA4|\\xA5))|(\\x89(\\x90|\\x91))|(\\xA4(\\x80|\\x81|\\x90|\\x91|\\x92|\\x93|\\x94|\\x97|\\x98|\\x99|\\x9C|\\x9D|\\x9E|\\x9F|\\xA0|\\xA1|\\xA2|\\xA3|\\xA4|\\xA5|\\xA6|\\xA7|\\xA8|\\xA9|\\xAA|\\xAB|\\xAC|\\xAD|\\xAE|\\xAF|\\xB0|\\xB1|\\xB2|\\xB3|\\xB4|\\xB5|\\xB6|\\xB7|\\xB8|\\xB9|\\xBA|\\xBB|\\xBD|\\xBE|\\xBF))|(\\xA5(\\x87|\\xBA))|(\\xA7(\\x80|\\x81|\\x85|\\x86|\\x87))|(\\x9D(\\x8C|\\x8E|\\x9B|\\x9C|\\x9D|\\x9E|\\x9F|\\xA0|\\xA2|\\xA3|\\xA4|\\xA5|\\xA6|\\xA7|\\xA8|\\xA9|\\xAA|\\xAB|\\xAC|\\xAD|\\xAF|\\xB0|\\xB1|\\xB2|\\xB3|\\xB4|\\xB5|\\xB6|\\xB7|\\xB8|\\xB9|\\xBA|\\xBB|\\xBC|\\xBD|\\xBE|\\xBF))|(\\x9E(\\x80|\\x81|\\x82|\\x83|\\x84|\\x85|\\x86|\\x87|\\x88|\\x89|\\x8A|\\x8B|\\x8C|\\x95|\\x96|\\x97|\\xA1|\\xA4|\\xA5|\\xA6|\\xA7|\\xA8|\\xA9|\\xAA|\\xAB|\\xAC|\\xB0|\\xB1|\\xB2|\\xB3|\\xB4|\\xB5|\\xB6|\\xB7|\\xB8|\\xB9|\\xBA|\\xBB|\\xBC|\\xBD|\\xBE|\\xBF))|(\\x9F(\\x80|\\x81|\\x82|\\x83|\\x84|\\x85|\\x86|\\x87|\\x88|\\x89|\\x94|\\x95)))" +
                  ")+");

        /// <summary>
        /// Epoch for both timestamp methods. Timestamps are whole seconds from this DateTime, with
        /// no time zone conversion.
        /// </summary>
        private static readonly DateTime mTimeStampBeginTime = new DateTime(1970, 1, 1, 8, 0, 0);

        public static long ConvertToTimestamp(DateTime dateTime)
        {
            // Fractions of a second are truncated toward zero: 90.7 s after the epoch gives 90,
            // and times before the epoch give negative values.
            return (long)(dateTime - mTimeStampBeginTime).TotalSeconds;
        }

        public static string Md5(string input, Encoding encoding)
        {
            // The digest is 16 bytes, written as 32 lowercase hex digits.
            var data = MD5.Create().ComputeHash(encoding.GetBytes(input));

            var builder = new StringBuilder();
            foreach (var t in data)
            {
                builder.AppendFormat("{0:x2}", t);
            }

            return builder.ToString();
        }

        public static DateTime ParseDateTime(string input, string format)
        {
            // On failure the result stays default(DateTime). A null provider means the current
            // culture's format info is used.
            DateTime.TryParseExact(input, format, null, System.Globalization.DateTimeStyles.None, out var result);
            return result;
        }

        public static string ParseIp(uint ip)
        {
            var s1 = (ip & 0xff000000) >> 24;
            var s2 = (ip & 0x00ff0000) >> 16;
            var s3 = (ip & 0x0000ff00) >> 8;
            var s4 = (ip & 0x000000ff);
            return $"{s1}.{s2}.{s3}.{s4}";
        }

        public static DateTime ParseTimestamp(long ts)
        {
            return mTimeStampBeginTime + TimeSpan.FromSeconds(ts);
        }

        public static string StripEmojiCharacters(string input)
        {
            // Turns the UTF-8 bytes into one char per byte so the byte-level regex can match
            // multi-byte sequences. Matches are then removed and the remaining bytes are decoded
            // back as UTF-8. Null input returns null.
            return input == null ? null : Encoding.UTF8.GetString(mByteChars.GetBytes(
                mEmojiStrippingRegex.Replace(mByteChars.GetString(Encoding.UTF8.GetBytes(input)), string.Empty)));
        }

        public static OutStream ZlibDecompress(InStream input)
        {
            // Decompression starts after the first four bytes of the input, which are skipped.
            input.Position = 4;

            using (var zlibStream = new ZlibStream(input, CompressionMode.Decompress))
            {
                var output = new OutStream();
                // Copies in chunks the size of the zlib stream's buffer. The output is then
                // rewound so the caller reads from the start.
                streamCopy(zlibStream, output, zlibStream.BufferSize);
                output.Position = 0;
                return output;
            }
        }

        /// <summary>
        /// Reads two hex digits per char and stops at the first zero byte: "4142" gives "AB" and
        /// "410042" gives "A". An odd length or a non-hex pair makes Substring or Parse throw,
        /// which is caught and returns false. Only null input throws to the caller.
        /// </summary>
        internal static bool TryParseHexToString(string input, out string result)
        {
            if (input == null)
            {
                throw new ArgumentNullException("input");
            }

            var tmp = new StringBuilder(input.Length / 2);

            try
            {
                for (var i = 0; i < input.Length; i += 2)
                {
                    var b = byte.Parse(input.Substring(i, 2), System.Globalization.NumberStyles.HexNumber);

                    if (b == 0)
                    {
                        break;
                    }

                    tmp.Append((char)b);
                }

                result = tmp.ToString();
                return true;
            }
            catch
            {
                result = null;
                return false;
            }
        }

        private static void streamCopy(Stream source, Stream dest, int bufferSize)
        {
            var buffer = new byte[bufferSize];

            while (true)
            {
                var bytesRead = source.Read(buffer, 0, buffer.Length);
                // A Read that returns 0 marks the end of the source.
                if (bytesRead <= 0)
                {
                    break;
                }

                dest.Write(buffer, 0, bytesRead);
            }
        }
    }
}
