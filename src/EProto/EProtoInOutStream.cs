/*
 * Serializes values into a tagged binary layout held in memory. EProtoInStreamBase writes
 * little-endian primitives through a BinaryWriter over itself, a variable-width size prefix of 1,
 * 3 or 7 bytes, and GB2312 strings prefixed with that size. EProtoInStream builds tagged fields on
 * top of these. A fixed scalar is written as tag, one-byte width and value. A collection is
 * written as tag, total byte count, element count and elements, where the total covers the count
 * prefix too. String collections are first encoded into a reused scratch stream, so their byte
 * total is known before any prefix is written.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;
using Blaze;

namespace EProto
{
    public class EProtoInStreamBase : MemoryStream
    {
        /// <summary>
        /// BinaryWriter bound to this same stream. Its writes and the stream's own WriteByte calls
        /// both land at the current Position, so the two can be mixed and keep their order.
        /// </summary>
        BinaryWriter m_Writer;
        public EProtoInStreamBase()
            : base()
        {
            m_Writer = new BinaryWriter(this);
        }
        public EProtoInStreamBase(int size)
            : base(size)
        {
            m_Writer = new BinaryWriter(this);
        }

        /// <summary>
        /// Reinterprets the bits, so -1 is written as the byte 255.
        /// </summary>
        public void WriteSByte(sbyte b)
        {
            WriteByte((byte)b);
        }

        /// <summary>
        /// BinaryWriter writes multi-byte values little-endian, so 0x1234 becomes 34 12; the same
        /// holds for every writer here that goes through m_Writer.
        /// </summary>
        public void WriteShort(short v)
        {
            m_Writer.Write(v);
        }

        public void WriteUShort(ushort v)
        {
            m_Writer.Write(v);
        }

        public void WriteInt(int v)
        {
            m_Writer.Write(v);
        }

        public void WriteUint(uint v)
        {
            m_Writer.Write(v);
        }

        public void WriteLong(long v)
        {
            m_Writer.Write(v);
        }

        public void WriteULong(ulong v)
        {
            m_Writer.Write(v);
        }

        public void WriteFloat(float v)
        {
            m_Writer.Write(v);
        }

        public void WriteDouble(double v)
        {
            m_Writer.Write(v);
        }

        public void WriteBool(bool v)
        {
            if (v)
            {
                this.WriteByte(1);
            }
            else
            {
                this.WriteByte(0);
            }
        }

        /// <summary>
        /// Writes a size in the shortest of three forms and returns how many bytes it took. Below
        /// 255 it is a single byte. Otherwise a 255 marker is followed by a ushort when below
        /// 65535, or by 65535 and then a four-byte int. For 300 this writes FF 2C 01 and returns 3;
        /// for 70000 it writes FF FF FF 70 11 01 00 and returns 7.
        /// </summary>
        public int WriteVarSize(int size)
        {
            if (size < 255)
            {
                this.WriteByte((byte)size);
                return 1;
            }
            else
            {
                this.WriteByte((byte)255);
                if (size < 65535)
                {
                    this.WriteUShort((ushort)size);
                    return 1 + 2;
                }
                else
                {
                    this.WriteUShort(65535);
                    this.WriteInt(size);
                    return 1 + 2 + 4;
                }
            }
        }

        /// <summary>
        /// Returns the byte count WriteVarSize would use for the same size, without writing
        /// anything. The two must keep the same thresholds, since the collection writers add this
        /// value into a total that is written before the count itself.
        /// </summary>
        public int CalcVarSize(int size)
        {
            if (size < 255)
            {
                return 1;
            }
            else
            {
                if (size < 65535)
                {
                    return 1 + 2;
                }
                else
                {
                    return 1 + 2 + 4;
                }
            }
        }

        /// <summary>
        /// The prefix counts encoded bytes, not characters, so a two-byte character adds 2. An
        /// empty string is written as the single prefix byte 0.
        /// </summary>
        public void WriteString(string s)
        {
            byte[] b = EncodingExtension.GB2312.GetBytes(s);
            WriteVarSize(b.Length);
            if (b.Length == 0)
            {
                return;
            }
            this.Write(b, 0, b.Length);
        }

        /// <summary>
        /// Moves the write position back to the start without shrinking Length, so later writes
        /// overwrite old bytes in place. Bytes past the new Position stay in the buffer; the
        /// helpers below that copy a stream read only up to its Position.
        /// </summary>
        public void Reset()
        {
            this.Position = 0;
        }
    }

    public class EProtoInStream : EProtoInStreamBase
    {
        /// <summary>
        /// Scratch stream reused by every string collection write. Strings are encoded into it
        /// first so their total byte count is known, then its bytes up to Position are copied into
        /// this stream.
        /// </summary>
        private EProtoInStreamBase _EprotoCache;
        /// <summary>
        /// Strings gathered between BeginCacheString and EndCacheString; stays null until the first
        /// BeginCacheString.
        /// </summary>
        private List<string> _cacheString;
        public EProtoInStream()
            : base()
        {
            _EprotoCache = new EProtoInStreamBase(64);
        }
        public EProtoInStream(int size)
            : base(size)
        {
            _EprotoCache = new EProtoInStreamBase(64);
        }
        /// <summary>
        /// Starts a new batch, reusing the list after the first call. It must come before
        /// AddCacheString, which adds to the list without a null check.
        /// </summary>
        public void BeginCacheString()
        {
            if (_cacheString == null)
            {
                _cacheString = new List<string>();
            }
            else
            {
                _cacheString.Clear();
            }
        }
        public void AddCacheString(string s)
        {
            _cacheString.Add(s);
        }
        /// <summary>
        /// Writes the gathered strings as one tagged string list. If BeginCacheString was never
        /// called the list is null and an empty list with count 0 is written. The list is not
        /// cleared here, so a second call writes the same strings again.
        /// </summary>
        public void EndCacheString(byte tag)
        {
            WriteStringList(_cacheString, tag);
        }

        /// <summary>
        /// Writes exactly length bytes with no size prefix. The byte array starts zeroed, so a
        /// shorter string is padded with zero bytes and an empty string writes length zeros.
        /// </summary>
        public void WriteFixedLengthString(string s, int length)
        {
            byte[] tempData = new byte[length];
            // A string too long for the field is cut after the last whole character that fits.
            int count = Math.Min(s.Length, length);
            // Starts from at most length characters and drops one at a time until the encoded
            // prefix fits. With length 4 and three two-byte characters, 6 bytes fail at count 3
            // and 4 bytes fit at count 2.
            while (EncodingExtension.GB2312.GetByteCount(s.Substring(0, count)) > length)
            {
                count--;
            }
            EncodingExtension.GB2312.GetBytes(s, 0, count, tempData, 0);
            this.Write(tempData, 0, tempData.Length);
        }

        /// <summary>
        /// Layout is tag, size prefix of the total, size prefix of the element count, then each
        /// string with its own size prefix; the total includes the count prefix but not itself. For
        /// ["ab", "c"] with one-byte characters the payload is 3 + 2 = 5 and the total 1 + 5 = 6,
        /// giving tag 06 02 02 'a' 'b' 01 'c'.
        /// </summary>
        public void WriteStringArray(string[] a, byte tag)
        {
            WriteByte(tag);
            // Reset before the null check, so on null input Position is 0 and the total comes out
            // as CalcVarSize(0) = 1.
            _EprotoCache.Position = 0;
            if (a == null)
            {
                WriteVarSize(CalcVarSize(0) + (int)_EprotoCache.Position);
                WriteVarSize(0);
            }
            else
            {
                for (int i = 0; i < a.Length; ++i)
                {
                    _EprotoCache.WriteString(a[i]);
                }
                WriteVarSize(CalcVarSize(a.Length) + (int)_EprotoCache.Position);
                WriteVarSize(a.Length);
                // GetBuffer exposes the whole backing array, which can hold leftover bytes from an
                // earlier longer write, so only the bytes up to Position are copied.
                this.Write(_EprotoCache.GetBuffer(), 0, (int)_EprotoCache.Position);
            }
        }

        /// <summary>
        /// Same layout and null handling as WriteStringArray, for a List.
        /// </summary>
        public void WriteStringList(List<string> a, byte tag)
        {
            WriteByte(tag);
            _EprotoCache.Position = 0;
            if (a == null)
            {
                WriteVarSize(CalcVarSize(0) + (int)_EprotoCache.Position);
                WriteVarSize(0);
            }
            else
            {
                int n = a.Count;
                for (int i = 0; i < n; ++i)
                {
                    _EprotoCache.WriteString(a[i]);
                }
                WriteVarSize(CalcVarSize(n) + (int)_EprotoCache.Position);
                WriteVarSize(n);
                this.Write(_EprotoCache.GetBuffer(), 0, (int)_EprotoCache.Position);
            }
        }

        /// <summary>
        /// Copies ins from offset 0 up to its Position, not its Length, so the caller must leave
        /// Position at the end of the content. ins is not rewound. Layout is tag, size prefix, then
        /// the bytes.
        /// </summary>
        public void WriteStream(MemoryStream ins, byte tag)
        {
            WriteByte(tag);
            WriteVarSize((int)ins.Position);
            this.Write(ins.GetBuffer(), 0, (int)ins.Position);
        }

        /// <summary>
        /// Places a count prefix between the size and the already encoded elements. The size counts
        /// that prefix plus the ins bytes, matching the layout of the other collection writers.
        /// </summary>
        public void WriteStreamWithArraySize(MemoryStream ins, int nArraySize, byte tag)
        {
            WriteByte(tag);
            WriteVarSize((int)ins.Position + CalcVarSize(nArraySize));
            WriteVarSize(nArraySize);
            this.Write(ins.GetBuffer(), 0, (int)ins.Position);
        }

        /// <summary>
        /// The total is the byte count plus the count prefix: three bytes give tag 04 03 followed
        /// by the three bytes, and an empty array writes tag 01 00.
        /// </summary>
        public void WriteBytesArray(byte[] a, byte tag)
        {
            WriteByte(tag);
            WriteVarSize(a.Length + CalcVarSize(a.Length));
            WriteVarSize(a.Length);
            if (a.Length == 0)
            {
                return;
            }
            this.Write(a, 0, a.Length);
        }

        public void WriteByteList(List<byte> a, byte tag)
        {
            WriteByte(tag);
            WriteVarSize(a.Count + CalcVarSize(a.Count));
            WriteVarSize(a.Count);
            for (int i = 0; i < a.Count; ++i)
            {
                WriteByte(a[i]);
            }
        }

        public void WriteSBytesArray(sbyte[] a, byte tag)
        {
            WriteByte(tag);
            WriteVarSize(a.Length + CalcVarSize(a.Length));
            WriteVarSize(a.Length);
            for (int i = 0; i < a.Length; ++i)
            {
                WriteSByte(a[i]);
            }
        }

        public void WriteSByteList(List<sbyte> a, byte tag)
        {
            WriteByte(tag);
            WriteVarSize(a.Count + CalcVarSize(a.Count));
            WriteVarSize(a.Count);
            for (int i = 0; i < a.Count; ++i)
            {
                WriteSByte(a[i]);
            }
        }

        /// <summary>
        /// Every fixed-width collection writer from here on uses total = element width × count +
        /// count-prefix size. Widths are 2 for short and ushort, 4 for int, uint and float, 8 for
        /// long, ulong and double, and 1 for bool. With 100 ints the total is 401, which needs the
        /// three-byte form FF 91 01 before the one-byte count 64.
        /// </summary>
        public void WriteShortArray(short[] a, byte tag)
        {
            WriteByte(tag);
            int len = a.Length;
            int totalLen = 2 * len + CalcVarSize(len);
            WriteVarSize(totalLen);
            WriteVarSize(a.Length);
            for (int i = 0; i < a.Length; ++i)
            {
                WriteShort(a[i]);
            }
        }

        /// <summary>
        /// The List versions read Count once into len and use it for both prefixes and the loop.
        /// </summary>
        public void WriteShortList(List<short> a, byte tag)
        {
            int len = a.Count;
            WriteByte(tag);
            int totalLen = 2 * len + CalcVarSize(len);
            WriteVarSize(totalLen);
            WriteVarSize(len);
            for (int i = 0; i < len; ++i)
            {
                WriteShort(a[i]);
            }
        }

        public void WriteUShortArray(ushort[] a, byte tag)
        {
            WriteByte(tag);
            int len = a.Length;
            int totalLen = 2 * len + CalcVarSize(len);
            WriteVarSize(totalLen);
            WriteVarSize(a.Length);
            for (int i = 0; i < a.Length; ++i)
            {
                WriteUShort(a[i]);
            }
        }

        public void WriteUShortList(List<ushort> a, byte tag)
        {
            int len = a.Count;
            WriteByte(tag);
            int totalLen = 2 * len + CalcVarSize(len);
            WriteVarSize(totalLen);
            WriteVarSize(len);
            for (int i = 0; i < len; ++i)
            {
                WriteUShort(a[i]);
            }
        }

        public void WriteIntArray(int[] a, byte tag)
        {
            WriteByte(tag);
            int len = a.Length;
            int totalLen = 4 * len + CalcVarSize(len);
            WriteVarSize(totalLen);
            WriteVarSize(a.Length);
            for (int i = 0; i < a.Length; ++i)
            {
                WriteInt(a[i]);
            }
        }

        public void WriteIntList(List<int> a, byte tag)
        {
            int len = a.Count;
            WriteByte(tag);
            int totalLen = 4 * len + CalcVarSize(len);
            WriteVarSize(totalLen);
            WriteVarSize(len);
            for (int i = 0; i < len; ++i)
            {
                WriteInt(a[i]);
            }
        }

        public void WriteUintArray(uint[] a, byte tag)
        {
            WriteByte(tag);
            int len = a.Length;
            int totalLen = 4 * len + CalcVarSize(len);
            WriteVarSize(totalLen);
            WriteVarSize(a.Length);
            for (int i = 0; i < a.Length; ++i)
            {
                WriteUint(a[i]);
            }
        }

        public void WriteUintList(List<uint> a, byte tag)
        {
            int len = a.Count;
            WriteByte(tag);
            int totalLen = 4 * len + CalcVarSize(len);
            WriteVarSize(totalLen);
            WriteVarSize(len);
            for (int i = 0; i < len; ++i)
            {
                WriteUint(a[i]);
            }
        }

        public void WriteLongArray(long[] a, byte tag)
        {
            WriteByte(tag);
            int len = a.Length;
            int totalLen = 8 * len + CalcVarSize(len);
            WriteVarSize(totalLen);
            WriteVarSize(a.Length);
            for (int i = 0; i < a.Length; ++i)
            {
                WriteLong(a[i]);
            }
        }

        public void WriteLongList(List<long> a, byte tag)
        {
            int len = a.Count;
            WriteByte(tag);
            int totalLen = 8 * len + CalcVarSize(len);
            WriteVarSize(totalLen);
            WriteVarSize(len);
            for (int i = 0; i < len; ++i)
            {
                WriteLong(a[i]);
            }
        }

        public void WriteULongArray(ulong[] a, byte tag)
        {
            WriteByte(tag);
            int len = a.Length;
            int totalLen = 8 * len + CalcVarSize(len);
            WriteVarSize(totalLen);
            WriteVarSize(a.Length);
            for (int i = 0; i < a.Length; ++i)
            {
                WriteULong(a[i]);
            }
        }

        public void WriteULongList(List<ulong> a, byte tag)
        {
            int len = a.Count;
            WriteByte(tag);
            int totalLen = 8 * len + CalcVarSize(len);
            WriteVarSize(totalLen);
            WriteVarSize(len);
            for (int i = 0; i < len; ++i)
            {
                WriteULong(a[i]);
            }
        }

        public void WriteFloatArray(float[] a, byte tag)
        {
            WriteByte(tag);
            int len = a.Length;
            int totalLen = 4 * len + CalcVarSize(len);
            WriteVarSize(totalLen);
            WriteVarSize(a.Length);
            for (int i = 0; i < a.Length; ++i)
            {
                WriteFloat(a[i]);
            }
        }

        public void WriteFloatList(List<float> a, byte tag)
        {
            int len = a.Count;
            WriteByte(tag);
            int totalLen = 4 * len + CalcVarSize(len);
            WriteVarSize(totalLen);
            WriteVarSize(len);
            for (int i = 0; i < len; ++i)
            {
                WriteFloat(a[i]);
            }
        }

        public void WriteDoubleArray(double[] a, byte tag)
        {
            WriteByte(tag);
            int len = a.Length;
            int totalLen = 8 * len + CalcVarSize(len);
            WriteVarSize(totalLen);
            WriteVarSize(a.Length);
            for (int i = 0; i < a.Length; ++i)
            {
                WriteDouble(a[i]);
            }
        }

        public void WriteDoubleList(List<double> a, byte tag)
        {
            int len = a.Count;
            WriteByte(tag);
            int totalLen = 8 * len + CalcVarSize(len);
            WriteVarSize(totalLen);
            WriteVarSize(len);
            for (int i = 0; i < len; ++i)
            {
                WriteDouble(a[i]);
            }
        }

        /// <summary>
        /// Each bool takes one byte, 1 for true and 0 for false, so the width factor is 1.
        /// </summary>
        public void WriteBoolArray(bool[] a, byte tag)
        {
            WriteByte(tag);
            int len = a.Length;
            int totalLen = 1 * len + CalcVarSize(len);
            WriteVarSize(totalLen);
            WriteVarSize(a.Length);
            for (int i = 0; i < a.Length; ++i)
            {
                WriteBool(a[i]);
            }
        }

        public void WriteBoolList(List<bool> a, byte tag)
        {
            int len = a.Count;
            WriteByte(tag);
            int totalLen = 1 * len + CalcVarSize(len);
            WriteVarSize(totalLen);
            WriteVarSize(len);
            for (int i = 0; i < len; ++i)
            {
                WriteBool(a[i]);
            }
        }

        // 结构体[tag]不固定长度[string] 
        public void WriteStringWithTag(string s, byte tag)
        {
            // No width byte is written here; the string's own size prefix follows the tag
            // directly.
            WriteByte(tag);
            WriteString(s);
        }

        // 结构体[tag][len][value] TLV 格式
        public void WriteByteWithTag(byte v, byte tag)
        {
            // The width is written as a plain byte. For any width below 255 this equals
            // WriteVarSize's one-byte form, so tagged scalars and tagged collections share one
            // prefix format.
            WriteByte(tag);
            WriteByte(1);
            WriteByte(v);
        }
        public void WriteSByteWithTag(sbyte v, byte tag)
        {
            WriteByte(tag);
            WriteByte(1);
            WriteSByte(v);
        }
        public void WriteShortWithTag(short v, byte tag)
        {
            WriteByte(tag);
            WriteByte(2);
            WriteShort(v);
        }
        public void WriteUShortWithTag(ushort v, byte tag)
        {
            WriteByte(tag);
            WriteByte(2);
            WriteUShort(v);
        }
        public void WriteIntWithTag(int v, byte tag)
        {
            WriteByte(tag);
            WriteByte(4);
            WriteInt(v);
        }
		public void WriteUIntWithTag(uint v, byte tag)
        {
            WriteByte(tag);
            WriteByte(4);
            WriteUint(v);
        }
        public void WriteLongWithTag(long v, byte tag)
        {
            WriteByte(tag);
            WriteByte(8);
            WriteLong(v);
        }
        public void WriteULongWithTag(ulong v, byte tag)
        {
            WriteByte(tag);
            WriteByte(8);
            WriteULong(v);
        }
        public void WriteFloatWithTag(float v, byte tag)
        {
            WriteByte(tag);
            WriteByte(4);
            WriteFloat(v);
        }
        public void WriteDoubleWithTag(double v, byte tag)
        {
            WriteByte(tag);
            WriteByte(8);
            WriteDouble(v);
        }
        /// <summary>
        /// Width 1, then the 0 or 1 byte from WriteBool.
        /// </summary>
        public void WriteBoolWithTag(bool v, byte tag)
        {
            WriteByte(tag);
            WriteByte(1);
            WriteBool(v);
        }
    }
}
