/*
 * Writes and reads a little-endian binary layout on in-memory streams: InStream appends values and
 * OutStream parses them back in the same order. Integers are split into bytes by hand through an
 * 8-byte scratch array held by each instance, and floats go through BitConverter. Strings carry a
 * four-byte length prefix and are encoded in GB2312 or in UTF-8 without a BOM. Most OutStream
 * readers return 0, false or an empty value on a short read instead of throwing. Its array readers
 * expect a four-byte count and check it against the unread bytes before allocating. Each class
 * also has short-named aliases that forward to its full methods.
 */
using System;
using System.IO;
using System.Text;
using Blaze;

namespace InOutStream
{
    public class InStream : MemoryStream
    {
        /// <summary>
        /// Scratch for the bytes of one value, shared by the integer writers of this instance; each
        /// value is assembled and written out before the next writer overwrites it.
        /// </summary>
        protected byte[] _cacheByte = new byte[8];

        public InStream()
            :base()
        {
        }

        public InStream(int size)
            :base(size)
        {
        }

        /// <summary>
        /// Copies otherStream up to its Length, not its Position, and writes at this stream's
        /// current Position; otherStream's own Position is untouched.
        /// </summary>
        public void Append(InStream otherStream)
        {
            Write(otherStream.GetBuffer(), 0, (int)otherStream.Length);
        }

        /// <summary>
        /// Overwrites two bytes at nPos and then returns to the previous Position, so a value
        /// written earlier can be patched without disturbing the ongoing write. An nPos past the
        /// end grows the stream, and the gap is filled with zeros.
        /// </summary>
        public void ChangeShort(int nPos, short data)
        {
            int oldPos = (int)Position;
            Seek(nPos, SeekOrigin.Begin);
            WriteShort(data);
            Seek(oldPos, SeekOrigin.Begin);
        }

        public int GetPos()
        {
            return (int)Position;
        }

        public void SetPos(int nPos)
        {
            Position = nPos;
        }
		
		public void WriteBoolean(bool b)
        {
            if (b)
            {
                WriteByte(1);
            }
            else
            {
                WriteByte(0);
            }
        }

        /// <summary>
        /// BitConverter uses the machine's byte order, while the integer writers here always emit
        /// little-endian; on little-endian hardware the two agree.
        /// </summary>
        public void WriteFloat(float data)
        {
            byte[] tempArray = BitConverter.GetBytes(data);
            Write(tempArray, 0, 4);
        }

        /// <summary>
        /// Writes the lowest byte first, so 0x12345678 is written as 78 56 34 12. 0xff000000 is a
        /// uint literal, so that mask is done in long and still yields the top byte for negative
        /// values.
        /// </summary>
        public void WriteInt(int data)
        {
            _cacheByte[0] = (byte)(data & 0x000000ff);
            _cacheByte[1] = (byte)((data & 0x0000ff00) >> 8);
            _cacheByte[2] = (byte)((data & 0x00ff0000) >> 16);
            _cacheByte[3] = (byte)((data & 0xff000000) >> 24);
            Write(_cacheByte, 0, 4);
        }

        /// <summary>
        /// Splits the value into 32-bit halves and writes the low half first, each lowest byte
        /// first. So -1 becomes eight FF bytes and 1L &lt;&lt; 32 becomes 00 00 00 00 01 00 00 00.
        /// </summary>
        public void WriteLong(long data)
        {
            UInt32 hightInt = (UInt32)(data >> 32);
            UInt32 lowInt = (UInt32)(data & 0xffffffff);
            _cacheByte[0] = (byte)(lowInt & 0x000000ff);
            _cacheByte[1] = (byte)((lowInt & 0x0000ff00) >> 8);
            _cacheByte[2] = (byte)((lowInt & 0x00ff0000) >> 16);
            _cacheByte[3] = (byte)((lowInt & 0xff000000) >> 24);
            _cacheByte[4] = (byte)(hightInt & 0x000000ff);
            _cacheByte[5] = (byte)((hightInt & 0x0000ff00) >> 8);
            _cacheByte[6] = (byte)((hightInt & 0x00ff0000) >> 16);
            _cacheByte[7] = (byte)((hightInt & 0xff000000) >> 24);
            Write(_cacheByte, 0, 8);
        }

        public void WriteShort(short data)
        {
            _cacheByte[0] = (byte)(data & 0x000000ff);
            _cacheByte[1] = (byte)((data & 0x0000ff00) >> 8);
            Write(_cacheByte, 0, 2);
        }

        /// <summary>
        /// The length prefix is a full four-byte int of the encoded byte count, not the character
        /// count. Null and the empty string both write just 00 00 00 00, so a reader can't tell
        /// them apart.
        /// </summary>
        public void WriteString(string data)
        {
            if (data == null)
                WriteInt(0);
            else
            {
                byte[] cache = EncodingExtension.GB2312.GetBytes(data);

                int cacheLen = cache.Length;
                WriteInt(cacheLen);

                if (cacheLen > 0)
                    Write(cache, 0, cacheLen);
            }
        }

        public void WriteUInt(uint data)
        {
            _cacheByte[0] = (byte)(data & 0x000000ff);
            _cacheByte[1] = (byte)((data & 0x0000ff00) >> 8);
            _cacheByte[2] = (byte)((data & 0x00ff0000) >> 16);
            _cacheByte[3] = (byte)((data & 0xff000000) >> 24);
            Write(_cacheByte, 0, 4);
        }

        public void WriteULong(ulong data)
        {
            UInt32 hightInt = (UInt32)(data >> 32);
            UInt32 lowInt = (UInt32)(data & 0xffffffff);
            _cacheByte[0] = (byte)(lowInt & 0x000000ff);
            _cacheByte[1] = (byte)((lowInt & 0x0000ff00) >> 8);
            _cacheByte[2] = (byte)((lowInt & 0x00ff0000) >> 16);
            _cacheByte[3] = (byte)((lowInt & 0xff000000) >> 24);
            _cacheByte[4] = (byte)(hightInt & 0x000000ff);
            _cacheByte[5] = (byte)((hightInt & 0x0000ff00) >> 8);
            _cacheByte[6] = (byte)((hightInt & 0x00ff0000) >> 16);
            _cacheByte[7] = (byte)((hightInt & 0xff000000) >> 24);
            Write(_cacheByte, 0, 8);
        }

        public void WriteUShort(ushort data)
        {
            _cacheByte[0] = (byte)(data & 0x000000ff);
            _cacheByte[1] = (byte)((data & 0x0000ff00) >> 8);
            Write(_cacheByte, 0, 2);
        }

        public void WriteUtf8(string data)
        {
            // Without a BOM, no preamble bytes are written or counted in the length. A null string
            // is written as length 0, as WriteString does.
            byte[] cache = EncodingExtension.UTF8NoBom.GetBytes(data ?? string.Empty);

            int cacheLen = cache.Length;
            WriteInt(cacheLen);

            if (cacheLen > 0)
                Write(cache, 0, cacheLen);
        }
        //-----------------------------写入简写-----------------------
        public void WI(Int32 data)
        {
            // Each short-named method in this block forwards to one writer and does no work of its
            // own; WLB writes a raw byte and WB a 0 or 1 byte.
            WriteInt(data);
        }

        public void WUI(UInt32 data)
        {
            WriteUInt(data);
        }

        public void WIS(Int16 data)
        {
            WriteShort(data);
        }

        public void WUIS(UInt16 data)
        {
            WriteUShort(data);
        }

        public void WLB(byte data)
        {
            WriteByte(data);
        }

        public void WF(float data)
        {
            WriteFloat(data);
        }

        public void WS(String data)
        {
            WriteString(data);
        }

        public void WB(bool data)
        {
            WriteBoolean(data);
        }

        public void WUTF8(string data)
        {
            WriteUtf8(data);
        }

        public void WL(long data)
        {
            WriteLong(data);
        }
    }

    public class OutStream : MemoryStream
    {
        /// <summary>
        /// Scratch for reading one value; its contents are only meaningful right after a read that
        /// filled them.
        /// </summary>
        protected byte[] _cacheByte = new byte[8];

        public OutStream()
            :base()
        { 
        }

        public OutStream(byte[] buf)
            :base(buf)
        { 
        }

        public OutStream(byte[] buf, int offset, int length)
            : base(buf, offset, length)
        { 
        }

        public int GetPos()
        {
            return (int)Position;
        }

        /// <summary>
        /// Tells whether count elements of elementSize bytes remain between Position and Length.
        /// The long product keeps a huge count from overflowing, so 0x40000000 ints (4 GiB) are
        /// rejected instead of wrapping. A negative count always fails.
        /// </summary>
        private bool HasRemaining(int count, int elementSize)
        {
            return count >= 0 && (long)count * elementSize <= Length - Position;
        }

        /// <summary>
        /// Moves Position by len relative to where it is. A negative len moves back, and nothing is
        /// read or checked.
        /// </summary>
        public void Offset(int len)
        {
            Seek((int)Position + len, SeekOrigin.Begin);
        }

        /// <summary>
        /// Any byte other than 0 reads as true. At the end of the stream it returns false, the same
        /// as a stored 0.
        /// </summary>
        public bool ReadBoolean()
        {
            int readLen = Read(_cacheByte, 0, 1);
            if ( -1 == readLen
                || 1 != readLen)
            {
                return false;
            }

            if (_cacheByte[0] != 0)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// The four-byte count is consumed even when it is rejected. A count of 0, a negative
        /// count, or one larger than the remaining bytes yields an empty array, with Position left
        /// just after the count.
        /// </summary>
        public byte[] ReadByteArray()
        { 
            int arrayLen = ReadInt();
            if(0 == arrayLen || !HasRemaining(arrayLen, 1))
            {
                return new byte[0];
            }

            byte[] retArray = new byte[arrayLen];
            for (int i = 0; i < arrayLen; ++i)
            {
                retArray[i] = ReadLocalByte();
            }

            return retArray;
        }

        /// <summary>
        /// A short read returns 0.0f but still advances past the bytes it did get.
        /// </summary>
        public float ReadFloat()
        {
            int readLen = Read(_cacheByte, 0, 4);
            if (-1 == readLen
                || 4 != readLen)
            {
                return 0.0f;
            }
            return BitConverter.ToSingle(_cacheByte, 0);
        }

        public float[] ReadFloatArray()
        {
            int arrayLen = ReadInt();
            if (0 == arrayLen || !HasRemaining(arrayLen, 4))
            {
                return new float[0];
            }

            float[] retArray = new float[arrayLen];
            for (int i = 0; i < arrayLen; ++i)
            {
                retArray[i] = ReadFloat();
            }

            return retArray;
        }

        /// <summary>
        /// Mirrors WriteInt: bytes 78 56 34 12 give 0x12345678. With fewer than four bytes left it
        /// returns 0, and Position has already moved past the partial bytes.
        /// </summary>
        public int ReadInt()
        {
            int readLen = Read(_cacheByte, 0, 4);
            if (-1 == readLen
                || 4 != readLen)
            {
                return 0;
            }

            return _cacheByte[0] & 0xff |
                (_cacheByte[1] & 0xff) << 8 |
                (_cacheByte[2] & 0xff) << 16 |
                (_cacheByte[3] & 0xff) << 24;
        }

        public int[] ReadIntArray()
        {
            int arrayLen = ReadInt();
            if (0 == arrayLen || !HasRemaining(arrayLen, 4))
            {
                return new int[0];
            }

            int[] retArray = new int[arrayLen];
            for (int i = 0; i < arrayLen; ++i)
            {
                retArray[i] = ReadInt();
            }

            return retArray;
        }

        /// <summary>
        /// ReadByte returns -1 at the end of the stream and the cast turns that into 255, so this
        /// can't signal end of data. The array readers avoid it by checking HasRemaining first.
        /// </summary>
        public byte ReadLocalByte()
        {
            return (byte)ReadByte();
        }

        public long ReadLong()
        {
            int readLen = Read(_cacheByte, 0, 8);
            if (-1 == readLen
                || 8 != readLen)
            {
                return 0;
            }

            int low = _cacheByte[0] & 0xff |
                (_cacheByte[1] & 0xff) << 8 |
                (_cacheByte[2] & 0xff) << 16 |
                (_cacheByte[3] & 0xff) << 24;
            int high = _cacheByte[4] & 0xff |
                (_cacheByte[5] & 0xff) << 8 |
                (_cacheByte[6] & 0xff) << 16 |
                (_cacheByte[7] & 0xff) << 24;

            // The low half is cast to uint so its sign bit isn't extended: low FF FF FF FF with
            // high 0 gives 4294967295, not -1.
            return ((long)high << 32) | (uint)low;
        }

        public long[] ReadLongArray()
        {
            int arrayLen = ReadInt();
            if (0 == arrayLen || !HasRemaining(arrayLen, 8))
            {
                return new long[0];
            }

            long[] retArray = new long[arrayLen];
            for (int i = 0; i < arrayLen; ++i)
            {
                retArray[i] = ReadLong();
            }

            return retArray;
        }

        /// <summary>
        /// Reads 16 floats (64 bytes) and stores them through Unity's single-index Matrix4x4
        /// indexer in index order 0 to 15.
        /// </summary>
        public UnityEngine.Matrix4x4 ReadMatrix4()
        {
            UnityEngine.Matrix4x4 ret = new UnityEngine.Matrix4x4();
            for (int i = 0; i < 4 * 4; ++i)
            {
                ret[i] = ReadFloat();
            }

            return ret;
        }

        /// <summary>
        /// The count comes from the caller, not the stream, and is not checked against the bytes
        /// left; matrices past the end get zero components.
        /// </summary>
        public UnityEngine.Matrix4x4[] ReadMatrixArray(int length)
        {
            UnityEngine.Matrix4x4[] ret = new UnityEngine.Matrix4x4[length];
            for (int i = 0; i < length; ++i)
            {
                ret[i] = ReadMatrix4();
            }

            return ret;
        }

        public short ReadShort()
        {
            int readLen = Read(_cacheByte, 0, 2);
            if (-1 == readLen
                || 2 != readLen)
            {
                return 0;
            }

            return (short)((_cacheByte[0] & 0xff) | ((_cacheByte[1] & 0xff) << 8));
        }

        public short[] ReadShortArray()
        {
            int arrayLen = ReadInt();
            if (0 == arrayLen || !HasRemaining(arrayLen, 2))
            {
                return new short[0];
            }

            short[] retArray = new short[arrayLen];
            for (int i = 0; i < arrayLen; ++i)
            {
                retArray[i] = ReadShort();
            }

            return retArray;
        }



        /// <summary>
        /// Uses the same rejection rules as the array readers: a zero, negative or over-long length
        /// returns an empty string after the four-byte length has been consumed. The bytes are
        /// decoded with GB2312, matching InStream.WriteString.
        /// </summary>
        public string ReadString()
        {
            Int32 cacheLen = ReadInt();
            if (cacheLen > 0 && HasRemaining(cacheLen, 1))
            {
                byte[] cache = new byte[cacheLen];
                Read(cache, 0, cacheLen);

                return EncodingExtension.GB2312.GetString(cache);
            }
            else
                return string.Empty;
        }

        public uint ReadUInt()
        {
            int readLen = Read(_cacheByte, 0, 4);
            if (-1 == readLen
                || 4 != readLen)
            {
                return 0;
            }

            return (uint)(_cacheByte[0] & 0xff) |
                (uint)(_cacheByte[1] & 0xff) << 8 |
                (uint)(_cacheByte[2] & 0xff) << 16 |
                (uint)(_cacheByte[3] & 0xff) << 24;
        }

        public ulong ReadULong()
        {
            int readLen = Read(_cacheByte, 0, 8);
            if (-1 == readLen
                || 8 != readLen)
            {
                return 0;
            }

            int low = _cacheByte[0] & 0xff |
                (_cacheByte[1] & 0xff) << 8 |
                (_cacheByte[2] & 0xff) << 16 |
                (_cacheByte[3] & 0xff) << 24;
            int high = _cacheByte[4] & 0xff |
                (_cacheByte[5] & 0xff) << 8 |
                (_cacheByte[6] & 0xff) << 16 |
                (_cacheByte[7] & 0xff) << 24;
            // Both halves go through uint first, so neither is sign-extended before they are
            // joined.
            ulong u = (ulong)((uint)low | ((ulong)(uint)high << 32));
            return u;
        }

        public ushort ReadUShort()
        {
            int readLen = Read(_cacheByte, 0, 2);
            if (-1 == readLen
                || 2 != readLen)
            {
                return 0;
            }

            return (ushort)((_cacheByte[0] & 0xff) | ((_cacheByte[1] & 0xff) << 8));
        }

        /// <summary>
        /// Pairs with InStream.WriteUtf8 and uses the same length rules as ReadString.
        /// </summary>
        public string ReadUtf8()
        {
            int cacheLen = ReadInt();
            if (cacheLen > 0 && HasRemaining(cacheLen, 1))
            {
                byte[] cache = new byte[cacheLen];
                Read(cache, 0, cacheLen);

                return EncodingExtension.UTF8NoBom.GetString(cache);
            }
            else
                return string.Empty;
        }
        //--------------------------------读取简写-------------------------------
        public int RI()
        {
            // Each short-named reader here forwards to one full reader. RLB widens the byte to
            // ushort, so the end of the stream shows up as 255 from ReadLocalByte.
            return ReadInt();
        }
        public uint RUI()
        {
            return ReadUInt();
        }
        public short RIS()
        {
            return ReadShort();
        }
        public ushort RUIS()
        {
            return ReadUShort();
        }
        public ushort RLB()
        {
            return ReadLocalByte();
        }
        public float RF()
        {
            return ReadFloat();
        }
        public string RS()
        {
            return ReadString();
        }
        public bool RB()
        {
            return ReadBoolean();
        }
        public string RUTF8()
        {
            return ReadUtf8();
        }
        public long RL()
        {
            return ReadLong();
        }
    }
}
