// Stand-in for UnityEngine.ImageConversion (Unity engine, not available here): PNG encoding and decoding of Texture2D pixels (8-bit RGB/RGBA/grey, not interlaced).
using System;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace UnityEngine
{
    public static partial class ImageConversion
    {
        /// <summary>An 8-bit RGBA PNG of the texture (PNG rows run top to bottom).</summary>
        public static byte[] EncodeToPNG(this Texture2D tex)
        {
            var pixels = tex.GetPixels32();
            int w = tex.width, h = tex.height;
            var raw = new byte[h * (w * 4 + 1)];
            int o = 0;
            for (int y = h - 1; y >= 0; y--)
            {
                raw[o++] = 0;
                for (int x = 0; x < w; x++)
                {
                    var c = pixels[y * w + x];
                    raw[o++] = c.r;
                    raw[o++] = c.g;
                    raw[o++] = c.b;
                    raw[o++] = c.a;
                }
            }
            var output = new MemoryStream();
            output.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
            var header = new byte[13];
            WriteInt(header, 0, w);
            WriteInt(header, 4, h);
            header[8] = 8;
            header[9] = 6;
            WriteChunk(output, "IHDR", header);
            var z = new MemoryStream();
            using (var zs = new ZLibStream(z, CompressionLevel.Optimal, true))
            {
                zs.Write(raw, 0, raw.Length);
            }
            WriteChunk(output, "IDAT", z.ToArray());
            WriteChunk(output, "IEND", new byte[0]);
            return output.ToArray();
        }

        /// <summary>
        /// Replaces the texture's size and pixels with the PNG's. Returns false for data it cannot
        /// read, leaving the texture as it was.
        /// </summary>
        public static bool LoadImage(this Texture2D tex, byte[] data, bool markNonReadable = false)
        {
            int w, h;
            Color32[] pixels;
            if (data == null || !TryDecodePng(data, out w, out h, out pixels))
            {
                return false;
            }
            tex.Reinitialize(w, h);
            tex.SetPixels32(pixels);
            tex.Apply(false, markNonReadable);
            return true;
        }

        private static bool TryDecodePng(byte[] data, out int w, out int h, out Color32[] pixels)
        {
            w = h = 0;
            pixels = null;
            if (data.Length < 8 || data[0] != 137 || data[1] != 80 || data[2] != 78 || data[3] != 71)
            {
                return false;
            }
            int depth = 0, colorType = 0, interlace = 0;
            var idat = new MemoryStream();
            int pos = 8;
            while (pos + 8 <= data.Length)
            {
                int len = ReadInt(data, pos);
                var type = Encoding.ASCII.GetString(data, pos + 4, 4);
                if (len < 0 || pos + 12 + len > data.Length)
                {
                    return false;
                }
                if (type == "IHDR")
                {
                    w = ReadInt(data, pos + 8);
                    h = ReadInt(data, pos + 12);
                    depth = data[pos + 16];
                    colorType = data[pos + 17];
                    interlace = data[pos + 20];
                }
                else if (type == "IDAT")
                {
                    idat.Write(data, pos + 8, len);
                }
                else if (type == "IEND")
                {
                    break;
                }
                pos += 12 + len;
            }
            // Only grey, RGB, grey-alpha and RGBA images at bit depth 8, not interlaced, get past
            // the next check. Unity's LoadImage also reads JPG data and palette PNGs, both of
            // which make this stub return false.
            int channels = colorType == 0 ? 1 : colorType == 2 ? 3 : colorType == 4 ? 2 : colorType == 6 ? 4 : 0;
            if (w <= 0 || h <= 0 || depth != 8 || channels == 0 || interlace != 0)
            {
                return false;
            }
            int stride = w * channels;
            var raw = new byte[h * (stride + 1)];
            idat.Position = 0;
            using (var zs = new ZLibStream(idat, CompressionMode.Decompress))
            {
                int read = 0, n;
                while (read < raw.Length && (n = zs.Read(raw, read, raw.Length - read)) > 0)
                {
                    read += n;
                }
                if (read < raw.Length)
                {
                    return false;
                }
            }
            var prev = new byte[stride];
            var line = new byte[stride];
            pixels = new Color32[w * h];
            for (int y = 0; y < h; y++)
            {
                int filter = raw[y * (stride + 1)];
                Buffer.BlockCopy(raw, y * (stride + 1) + 1, line, 0, stride);
                for (int i = 0; i < stride; i++)
                {
                    int a = i >= channels ? line[i - channels] : 0;
                    int b = prev[i];
                    int c = i >= channels ? prev[i - channels] : 0;
                    int p;
                    switch (filter)
                    {
                        case 1: p = a; break;
                        case 2: p = b; break;
                        case 3: p = (a + b) / 2; break;
                        case 4: p = Paeth(a, b, c); break;
                        default: p = 0; break;
                    }
                    line[i] = (byte)(line[i] + p);
                }
                int row = (h - 1 - y) * w;
                for (int x = 0; x < w; x++)
                {
                    int i = x * channels;
                    switch (channels)
                    {
                        case 1: pixels[row + x] = new Color32(line[i], line[i], line[i], 255); break;
                        case 2: pixels[row + x] = new Color32(line[i], line[i], line[i], line[i + 1]); break;
                        case 3: pixels[row + x] = new Color32(line[i], line[i + 1], line[i + 2], 255); break;
                        default: pixels[row + x] = new Color32(line[i], line[i + 1], line[i + 2], line[i + 3]); break;
                    }
                }
                var t = prev;
                prev = line;
                line = t;
            }
            return true;
        }

        private static int Paeth(int a, int b, int c)
        {
            int p = a + b - c, pa = Math.Abs(p - a), pb = Math.Abs(p - b), pc = Math.Abs(p - c);
            return pa <= pb && pa <= pc ? a : pb <= pc ? b : c;
        }

        private static int ReadInt(byte[] d, int o)
        {
            return (d[o] << 24) | (d[o + 1] << 16) | (d[o + 2] << 8) | d[o + 3];
        }

        private static void WriteInt(byte[] d, int o, int v)
        {
            d[o] = (byte)(v >> 24);
            d[o + 1] = (byte)(v >> 16);
            d[o + 2] = (byte)(v >> 8);
            d[o + 3] = (byte)v;
        }

        private static void WriteChunk(Stream s, string type, byte[] body)
        {
            var head = new byte[8];
            WriteInt(head, 0, body.Length);
            Encoding.ASCII.GetBytes(type, 0, 4, head, 4);
            s.Write(head, 0, 8);
            s.Write(body, 0, body.Length);
            var crcInput = new byte[4 + body.Length];
            Buffer.BlockCopy(head, 4, crcInput, 0, 4);
            Buffer.BlockCopy(body, 0, crcInput, 4, body.Length);
            var crc = new byte[4];
            WriteInt(crc, 0, (int)Crc(crcInput));
            s.Write(crc, 0, 4);
        }

        private static uint Crc(byte[] bytes)
        {
            uint c = 0xFFFFFFFF;
            foreach (var b in bytes)
            {
                c ^= b;
                for (int k = 0; k < 8; k++)
                {
                    c = (c & 1) != 0 ? 0xEDB88320 ^ (c >> 1) : c >> 1;
                }
            }
            return c ^ 0xFFFFFFFF;
        }
    }
}
