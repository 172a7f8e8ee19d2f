/*
 * Reads and writes a binary manifest: a uint32 count, then for each object a 16-byte hash, a
 * length-prefixed string path and an int64 size. Write must emit the fields in the same order that
 * Load reads them.
 */
using System.IO;
using System.Text;

namespace Blaze.Versions
{
    public class ManifestInfo
    {
        public ObjectInfo[] Objects;

        public void Load(BinaryReader reader)
        {
            var count = reader.ReadUInt32();
            Objects = new ObjectInfo[count];
            for (var i = 0; i < count; i++)
            {
                var it = new ObjectInfo();
                it.Load(reader);
                Objects[i] = it;
            }
        }

        public void Write(BinaryWriter writer)
        {
            writer.Write((uint)Objects.Length);

            foreach (var it in Objects)
            {
                it.Write(writer);
            }
        }
    }

    public class ObjectInfo
    {
        /// <summary>
        /// 返回Hash+objects目录下子路径（Unix风格）
        /// </summary>
        /// <returns></returns>
        public string GetHashPath()
        {
            // Capacity 33 fits 16 bytes as 32 hex digits plus the slash, so hash bytes 0a 1b 2c
            // ... give 0a/1b2c...
            var b = new StringBuilder(33);
            b.AppendFormat("{0:x2}", Hash[0]);
            b.Append("/");
            for (int i = 1; i < Hash.Length; i++)
            {
                b.AppendFormat("{0:x2}", Hash[i]);
            }

            return b.ToString();
        }

        public void Load(BinaryReader reader)
        {
            Hash = reader.ReadBytes(16);
            Path = reader.ReadString();
            Size = reader.ReadInt64();
        }

        public void Write(BinaryWriter writer)
        {
            // The hash is written raw with no length, so it must be exactly 16 bytes for Load to
            // read it back.
            writer.Write(Hash);
            writer.Write(Path);
            writer.Write(Size);
        }

        /// <summary>
        /// MD5
        /// </summary>
        public byte[] Hash;

        /// <summary>
        /// current目录下子路径
        /// </summary>
        public string Path;

        public long Size;
    }
}
