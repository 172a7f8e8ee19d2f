/*
 * Reads a bundle that packs many files into one stream. A header points to a block table of
 * position, size and flag records, and to a hash table that maps 64-bit path hashes to block
 * indexes. The constructor loads both tables into one dictionary. Read then seeks to a block and
 * copies it, inflating it with Deflate when flagged, into a new MemoryStream. The PkgFile owns the
 * stream it is given and disposes it on Close or Dispose.
 */
using System.IO;
using System.Collections.Generic;
using System;
using System.IO.Compression;
using Blaze.Utilities;

namespace Blaze.FileSystems
{
    public class PkgFile : IDisposable
    {
        [Flags]
        public enum BlockFlags : byte
        {
            Plain = 0,
            Compressed = 1,
        }

        public struct FileHeader
        {
            public string Magic;
            public byte Version;
            public int HashTablePosition;
            public int HashTableItemCount;
            public int BlockTablePosition;
            public int BlockTableItemCount;

            /// <summary>
            /// Magic is three chars read with BinaryReader's default UTF-8 encoding, followed by a
            /// version byte and four little-endian 32-bit integers.
            /// </summary>
            public static FileHeader Read(BinaryReader reader)
            {
                var header = new FileHeader
                {
                    Magic = new String(reader.ReadChars(3)),
                    Version = reader.ReadByte(),
                    HashTablePosition = reader.ReadInt32(),
                    HashTableItemCount = reader.ReadInt32(),
                    BlockTablePosition = reader.ReadInt32(),
                    BlockTableItemCount = reader.ReadInt32(),

                };
                return header;
            }

            public void Write(BinaryWriter writer)
            {
                writer.Write(Magic.ToCharArray());
                writer.Write(Version);
                writer.Write(HashTablePosition);
                writer.Write(HashTableItemCount);
                writer.Write(BlockTablePosition);
                writer.Write(BlockTableItemCount);
            }
        }

        public struct HashTableItem
        {
            public UInt64 Hash;
            public Int32 BlockIndex;

            public void Write(BinaryWriter writer)
            {
                writer.Write(Hash);
                writer.Write(BlockIndex);
            }

            public static HashTableItem Read(BinaryReader reader)
            {
                return new HashTableItem
                {
                    Hash = reader.ReadUInt64(),
                    BlockIndex = reader.ReadInt32()
                };
            }
        }

        /// <summary>
        /// Version 1 records have no flags byte, so their Flags stay Plain.
        /// </summary>
        public struct BlockTableItem
        {
            public Int32 Position, Size;
            public BlockFlags Flags;

            public void Write(BinaryWriter writer, Int32 version)
            {
                writer.Write(Position);
                writer.Write(Size);
                if (version > 1)
                {
                    writer.Write((byte)Flags);
                }
            }

            public static BlockTableItem Read(BinaryReader reader, int version)
            {
                var item = new BlockTableItem
                {
                    Position = reader.ReadInt32(),
                    Size = reader.ReadInt32(),
                };
                if (version > 1)
                {
                    item.Flags = (BlockFlags)reader.ReadByte();
                }
                return item;
            }
        }

        /// <summary>
        /// A copy buffer reused by every Read; its length caps the size of each chunk.
        /// </summary>
        private readonly byte[] mBuffer;
        private readonly Dictionary<ulong, BlockTableItem> mHashToBlock;

        private bool mIsDisposed = false;
        private Stream mStream;

        public IEnumerable<ulong> Hashes
        {
            get
            {
                return mHashToBlock.Keys;
            }
        }

        public void Dispose()
        {
            Close();
        }

        /// <summary>
        /// The block table is read before the hash table, whatever their order in the stream,
        /// because hash items refer to blocks by index. If two hash items share a hash, the later
        /// one replaces the earlier.
        /// </summary>
        private PkgFile(Stream input, int bufferSize)
        {
            mBuffer = new byte[bufferSize];
            mStream = input;
            var reader = new BinaryReader(input);
            var header = FileHeader.Read(reader);
            if (header.Magic != "PKG")
            {
                throw new Exception("invalid magic header -> " + header.Magic);
            }

            mHashToBlock = new Dictionary<ulong, BlockTableItem>(header.HashTableItemCount);
            mStream.Position = header.BlockTablePosition;
            var blockTable = new BlockTableItem[header.BlockTableItemCount];
            for (int i = 0; i < header.BlockTableItemCount; i++)
            {
                var item = BlockTableItem.Read(reader, header.Version);
                blockTable[i] = item;
            }
            mStream.Position = header.HashTablePosition;
            for (int i = 0; i < header.HashTableItemCount; i++)
            {
                var item = HashTableItem.Read(reader);
                mHashToBlock[item.Hash] = blockTable[item.BlockIndex];
            }
        }

        public static PkgFile Read(Stream input, int bufferSize = 40960)
        {
            if (input == null)
            {
                throw new ArgumentNullException("input");
            }
            return new PkgFile(input, bufferSize);
        }

        public void Close()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        public bool Exists(ulong hash)
        {
            return mHashToBlock.ContainsKey(hash);
        }

        public MemoryStream Read(string path)
        {
            var hash = XXHash64.Hash(path);
            return Read(hash);
        }

        /// <summary>
        /// Size counts the bytes produced, after decompression for compressed blocks. The copy runs
        /// in chunks no larger than the buffer: with the default 40960 and a Size of 100000, the
        /// reads ask for 40960, 40960, then 18080. Each call moves the shared stream position and
        /// reuses mBuffer, so calls on one instance must not overlap.
        /// </summary>
        public MemoryStream Read(ulong hash)
        {
            BlockTableItem block;
            if (!mHashToBlock.TryGetValue(hash, out block))
            {
                return null;
            }
            mStream.Position = block.Position;
            // leaveOpen is true so that disposing the DeflateStream leaves mStream open.
            Stream stream = block.Flags.HasFlag(BlockFlags.Compressed)
                ? new DeflateStream(mStream, CompressionMode.Decompress, true)
                : mStream;
            var ms = new MemoryStream();
            for (int i = 0; i < block.Size; )
            {
                var r = stream.Read(mBuffer, 0, Math.Min(block.Size - i, mBuffer.Length));
                if (r == 0)
                {
                    // The block holds fewer bytes than its stored size, e.g. a truncated bundle.
                    throw new EndOfStreamException("pkg block shorter than its size " + block.Size);
                }
                ms.Write(mBuffer, 0, r);
                i += r;
            }
            if (stream != mStream)
            {
                stream.Dispose();
            }
            ms.Position = 0;
            return ms;
        }


        /// <summary>
        /// Only an explicit Close disposes the stream; the finalizer passes false and just marks
        /// the instance disposed. Repeated calls return early.
        /// </summary>
        protected void Dispose(bool disposeManagedResources)
        {
            if (mIsDisposed)
            {
                return;
            }
            if (disposeManagedResources)
            {
                if (mStream != null)
                {
                    mStream.Dispose();
                }
            }
            mStream = null;
            mIsDisposed = true;
        }

        ~PkgFile()
        {
            Dispose(false);
        }
    }
}
