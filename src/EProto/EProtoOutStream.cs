/*
 * Decodes a binary message from a byte buffer by reading values one after another from a single
 * cursor, _Position, which every Read method advances by the number of bytes it consumed.
 * Fixed-size numbers are read with BitConverter, so they use the platform's byte order. No method
 * checks bounds, so reading past the end throws from the array or from BitConverter. Strings and
 * collections are preceded by a length that ReadVarSize reads, and the collection readers call the
 * scalar readers in a loop, so callers must read fields in exactly the order they were written.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace EProto
{
    public class EProtoOutStream
    {
        /// <summary>
        /// Keeps the caller's array itself, not a copy, so changes made to it before reading are
        /// seen; reading starts at index 0.
        /// </summary>
        public EProtoOutStream(byte[] buf)
        {
            _Buf = buf;
            _Position = 0;
        }
        /// <summary>
        /// MemoryStream.ToArray copies the whole stream content regardless of the stream's current
        /// Position, so reading starts at the first byte and later writes to the stream are not
        /// seen here.
        /// </summary>
        public EProtoOutStream(MemoryStream stream)
        {
            _Buf = stream.ToArray();
            _Position = 0;
        }
        private byte[] _Buf;
        /// <summary>
        /// Index of the next unread byte. The scalar readers advance it only after the read
        /// succeeds, so a read that throws leaves it unchanged.
        /// </summary>
        private int _Position;

        // 当前读取位置
        public int Position
        {
            get
            {
                return _Position;
            }
        }

        // 读取数据
        public sbyte ReadSbyte()
        {
            // Reinterprets the byte's bits, so 0xFF reads as -1.
            sbyte nValue = (sbyte)_Buf[_Position];
            _Position++;
            return nValue;
        }

        public byte ReadByte()
        {
            byte nValue = _Buf[_Position];
            _Position++;
            return nValue;
        }
        // 读取数据
        public short ReadShort()
        {
            // Reads two bytes in the platform's byte order; on a little-endian platform the bytes
            // 0x34 0x12 give 0x1234.
            short nValue = BitConverter.ToInt16(_Buf, _Position);
            _Position += 2;
            return nValue;
        }
        // 读取数据
        public ushort ReadUShort()
        {
            ushort nValue = BitConverter.ToUInt16(_Buf, _Position);
            _Position += 2;
            return nValue;
        }

        // 不改变位置，读取数据
        public ushort ReadUShortNoOffset()
        {
            // Peeks at the next two bytes without moving the cursor, so the following read sees
            // the same bytes again.
            ushort nValue = BitConverter.ToUInt16(_Buf, _Position);
            return nValue;
        }

        // 读取数据
        public int ReadInt()
        {
            int nValue = BitConverter.ToInt32(_Buf, _Position);
            _Position += 4;
            return nValue;
        }
        // 读取数据
        public uint ReadUint()
        {
            uint nValue = BitConverter.ToUInt32(_Buf, _Position);
            _Position += 4;
            return nValue;
        }
        // 读取数据
        public long ReadLong()
        {
            long nValue = BitConverter.ToInt64(_Buf, _Position);
            _Position += 8;
            return nValue;
        }
        // 读取数据
        public ulong ReadULong()
        {
            ulong nValue = BitConverter.ToUInt64(_Buf, _Position);
            _Position += 8;
            return nValue;
        }
        // 读取数据
        public float ReadFloat()
        {
            float nValue = BitConverter.ToSingle(_Buf, _Position);
            _Position += 4;
            return nValue;
        }
        // 读取数据
        public double ReadDouble()
        {
            double nValue = BitConverter.ToDouble(_Buf, _Position);
            _Position += 8;
            return nValue;
        }
        // 读取数据
        public bool ReadBool()
        {
            bool nValue;
            // Any nonzero byte reads as true, not only 1.
            if (_Buf[_Position] == 0)
            {
                nValue = false;
            }
            else
            {
                nValue = true;
            }
            _Position++;
            return nValue;
        }
        // 读取不定长数据的长度
        public int ReadVarSize()
        {
            // The length has up to three tiers: a first byte of 0 to 254 is the length itself, 255
            // means a ushort follows, and a ushort of 65535 means an int follows. On a
            // little-endian platform, 0A yields 10 after one byte, and FF 2C 01 yields 300 after
            // three bytes.
            int nStringLen = ReadByte();
            if (nStringLen < 255)
            {
                return nStringLen;
            }
            // Covers lengths 255 to 65534; for example, exactly 255 is written as FF FF 00.
            nStringLen = ReadUShort();
            if (nStringLen < ushort.MaxValue)
            {
                return nStringLen;
            }
            // Reached only when both markers are present, so the length field takes 1 + 2 + 4 = 7
            // bytes.
            nStringLen = ReadInt();
            return nStringLen;
        }
        // 读取字符串
        public string ReadString()
        {
            // Decodes nStringLen bytes with the GB2312 encoding from Blaze.EncodingExtension. The
            // length counts encoded bytes, not characters.
            int nStringLen = ReadVarSize();
            string pszString = Blaze.EncodingExtension.GB2312.GetString(_Buf, _Position, nStringLen);
            _Position += nStringLen;
            return pszString;
        }
        /// <summary>
        /// Reads a fixed number of bytes with no length prefix, so the caller must know nStringLen
        /// from elsewhere. It behaves the same as ReadStringWithLen.
        /// </summary>
        public string ReadString(int nStringLen)
        {
            string pszString = Blaze.EncodingExtension.GB2312.GetString(_Buf, _Position, nStringLen);
            _Position += nStringLen;
            return pszString;
        }
        /// <summary>
        /// Same behaviour as ReadString(int): no prefix is read.
        /// </summary>
        public string ReadStringWithLen(int nStringLen)
        {
            string pszString = Blaze.EncodingExtension.GB2312.GetString(_Buf, _Position, nStringLen);
            _Position += nStringLen;
            return pszString;
        }

        /// <summary>
        /// Fills the caller's array in place. arry is never allocated or resized here, so it must
        /// already have at least count slots, and slots past count keep their old values. Each
        /// element is a length-prefixed string read by ReadString.
        /// </summary>
        public void ReadStringArray(ref string[] arry)
        {
            int count = ReadVarSize();
            for (int i = 0; i < count; i++)
            {
                arry[i] = ReadString();
            }
        }

        /// <summary>
        /// Allocates a list when arry is null and otherwise clears it, so the result holds exactly
        /// count strings. The ref lets a null argument be replaced by the new list.
        /// </summary>
        public void ReadStringList(ref List<string> arry)
        {
            int count = ReadVarSize();
            if (arry == null)
            {
                arry = new List<string>(count);
            }
            else
            {
                arry.Clear();
            }
            for (int i = 0; i < count; i++)
            {
                arry.Add(ReadString());
            }
        }

        /// <summary>
        /// Copies count raw bytes straight from the buffer and advances the cursor once at the end,
        /// which gives the same result as count ReadByte calls. arry must already be at least count
        /// long.
        /// </summary>
        public void ReadByteArray(ref byte[] arry)
        {
            int count = ReadVarSize();
            for (int i = 0; i < count; i++)
            {
                arry[i] = _Buf[_Position + i];
            }
            _Position += count;
        }

        /// <summary>
        /// Uses the same null-or-clear pattern as ReadStringList and reads one byte per element.
        /// </summary>
        public void ReadByteList(ref List<byte> arry)
        {
            int count = ReadVarSize();
            if (arry == null)
            {
                arry = new List<byte>(); ;
            }
            else
            {
                arry.Clear();
            }
            for (int i = 0; i < count; i++)
            {
                arry.Add(ReadByte());
            }
        }

        /// <summary>
        /// Works like ReadByteArray, but reinterprets each byte as signed.
        /// </summary>
        public void ReadSByteArray(ref sbyte[] arry)
        {
            int count = ReadVarSize();
            for (int i = 0; i < count; i++)
            {
                arry[i] = (sbyte)_Buf[_Position + i];
            }
            _Position += count;
        }

        public void ReadSByteList(ref List<sbyte> arry)
        {
            int count = ReadVarSize();
            if (arry == null)
            {
                arry = new List<sbyte>(); ;
            }
            else
            {
                arry.Clear();
            }
            for (int i = 0; i < count; i++)
            {
                arry.Add(ReadSbyte());
            }
        }

        /// <summary>
        /// Each element takes two bytes after the length prefix. As with every Array reader here,
        /// the target must be preallocated with at least count elements.
        /// </summary>
        public void ReadShortArray(ref short[] arry)
        {
            int count = ReadVarSize();
            for (int i = 0; i < count; i++)
            {
                arry[i] = ReadShort();
            }
        }

        public void ReadUShortArray(ref ushort[] arry)
        {
            int count = ReadVarSize();
            for (int i = 0; i < count; i++)
            {
                arry[i] = ReadUShort();
            }
        }

        /// <summary>
        /// Every List reader follows the same pattern: read the count, create the list if it is
        /// null or clear it, then append count elements, so the list never keeps old entries.
        /// </summary>
        public void ReadShortList(ref List<short> arry)
        {
            int count = ReadVarSize();
            if (arry == null)
            {
                arry = new List<short>(); ;
            }
            else
            {
                arry.Clear();
            }
            for (int i = 0; i < count; i++)
            {
                arry.Add(ReadShort());
            }
        }

        public void ReadUShortList(ref List<ushort> arry)
        {
            int count = ReadVarSize();
            if (arry == null)
            {
                arry = new List<ushort>(); ;
            }
            else
            {
                arry.Clear();
            }
            for (int i = 0; i < count; i++)
            {
                arry.Add(ReadUShort());
            }
        }

        /// <summary>
        /// Consumes the length prefix plus 4 bytes per element; for example, 3 ints after a
        /// one-byte prefix advance the cursor by 13.
        /// </summary>
        public void ReadIntArray(ref int[] arry)
        {
            int count = ReadVarSize();
            for (int i = 0; i < count; i++)
            {
                arry[i] = ReadInt();
            }
        }

        public void ReadUIntArray(ref uint[] arry)
        {
            int count = ReadVarSize();
            for (int i = 0; i < count; i++)
            {
                arry[i] = ReadUint();
            }
        }

        public void ReadIntList(ref List<int> arry)
        {
            int count = ReadVarSize();
            if (arry == null)
            {
                arry = new List<int>(); ;
            }
            else
            {
                arry.Clear();
            }
            for (int i = 0; i < count; i++)
            {
                arry.Add(ReadInt());
            }
        }

        public void ReadUIntList(ref List<uint> arry)
        {
            int count = ReadVarSize();
            if (arry == null)
            {
                arry = new List<uint>(); ;
            }
            else
            {
                arry.Clear();
            }
            for (int i = 0; i < count; i++)
            {
                arry.Add(ReadUint());
            }
        }

        /// <summary>
        /// Each element takes 8 bytes.
        /// </summary>
        public void ReadLongArray(ref long[] arry)
        {
            int count = ReadVarSize();
            for (int i = 0; i < count; i++)
            {
                arry[i] = ReadLong();
            }
        }

        public void ReadULongArray(ref ulong[] arry)
        {
            int count = ReadVarSize();
            for (int i = 0; i < count; i++)
            {
                arry[i] = ReadULong();
            }
        }

        public void ReadLongList(ref List<long> arry)
        {
            int count = ReadVarSize();
            if (arry == null)
            {
                arry = new List<long>(); ;
            }
            else
            {
                arry.Clear();
            }
            for (int i = 0; i < count; i++)
            {
                arry.Add(ReadLong());
            }
        }

        public void ReadULongList(ref List<ulong> arry)
        {
            int count = ReadVarSize();
            if (arry == null)
            {
                arry = new List<ulong>(); ;
            }
            else
            {
                arry.Clear();
            }
            for (int i = 0; i < count; i++)
            {
                arry.Add(ReadULong());
            }
        }

        public void ReadFloatArray(ref float[] arry)
        {
            int count = ReadVarSize();
            for (int i = 0; i < count; i++)
            {
                arry[i] = ReadFloat();
            }
        }

        public void ReadDoubleArray(ref double[] arry)
        {
            int count = ReadVarSize();
            for (int i = 0; i < count; i++)
            {
                arry[i] = ReadDouble();
            }
        }

        public void ReadDoubleList(ref List<double> arry)
        {
            int count = ReadVarSize();
            if (arry == null)
            {
                arry = new List<double>(); ;
            }
            else
            {
                arry.Clear();
            }
            for (int i = 0; i < count; i++)
            {
                arry.Add(ReadDouble());
            }
        }

        public void ReadFloatList(ref List<float> arry)
        {
            int count = ReadVarSize();
            if (arry == null)
            {
                arry = new List<float>(); ;
            }
            else
            {
                arry.Clear();
            }
            for (int i = 0; i < count; i++)
            {
                arry.Add(ReadFloat());
            }
        }

        /// <summary>
        /// Elements are read with ReadBool, so each takes one byte and any nonzero byte is true.
        /// </summary>
        public void ReadBoolArray(ref bool[] arry)
        {
            int count = ReadVarSize();
            for (int i = 0; i < count; i++)
            {
                arry[i] = ReadBool();
            }
        }

        public void ReadBoolList(ref List<bool> arry)
        {
            int count = ReadVarSize();
            if (arry == null)
            {
                arry = new List<bool>(); ;
            }
            else
            {
                arry.Clear();
            }
            for (int i = 0; i < count; i++)
            {
                arry.Add(ReadBool());
            }
        }

        /// <summary>
        /// Moves the cursor relative to its current place without reading, for example to skip a
        /// field; a negative off moves it back.
        /// </summary>
        public void Offset(int off)
        {
            _Position += off;
        }

        /// <summary>
        /// 读取位置
        /// </summary>
        public void SetPosition(int pos)
        {
            // Jumps to an absolute index with no range check; the next read throws if the index
            // lies outside the buffer.
            _Position = pos;
        }
    }
}
