// Stand-in for UnityEngine.Texture, Texture2D, TextureFormat and FilterMode (Unity engine, not available here): textures hold their size and, for Texture2D, a CPU pixel array.
using System;

namespace UnityEngine
{
    public enum FilterMode
    {
        Point,
        Bilinear,
        Trilinear
    }

    public enum TextureWrapMode
    {
        Repeat,
        Clamp,
        Mirror,
        MirrorOnce
    }

    public enum TextureFormat
    {
        Alpha8 = 1,
        ARGB4444 = 2,
        RGB24 = 3,
        RGBA32 = 4,
        ARGB32 = 5,
        RGB565 = 7,
        BGRA32 = 14,
        ETC_RGB4 = 34,
        ETC2_RGBA8 = 47
    }

    public partial class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
        public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
        public TextureWrapMode wrapMode { get; set; }
        public int anisoLevel { get; set; } = 1;
    }

    /// <summary>
    /// Pixels are stored bottom row first, as Unity returns them. A format without alpha stores
    /// alpha 255.
    /// </summary>
    public partial class Texture2D : Texture
    {
        private Color32[] mPixels;

        private Texture2D() : this(0, 0)
        {
        }

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true)
        {
        }

        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            format = textureFormat;
            this.mipChain = mipChain;
            Allocate(width, height);
        }

        public TextureFormat format { get; private set; }
        public bool mipChain { get; private set; }
        public bool isReadable { get; private set; } = true;

        /// <summary>Stand-in only: how often Apply uploaded the pixels.</summary>
        public int applyCount { get; private set; }

        private int mPixelsOwner;

        /// <summary>A copied texture (Instantiate) shares the array until it first writes into it.</summary>
        private void OwnPixels()
        {
            var id = System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
            if (mPixelsOwner != id)
            {
                mPixels = (Color32[])mPixels.Clone();
                mPixelsOwner = id;
            }
        }

        private bool HasAlpha
        {
            get { return format != TextureFormat.RGB24 && format != TextureFormat.RGB565 && format != TextureFormat.ETC_RGB4; }
        }

        private void Allocate(int w, int h)
        {
            width = w;
            height = h;
            mPixels = new Color32[Math.Max(0, w) * Math.Max(0, h)];
            mPixelsOwner = System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
            var clear = new Color32(0, 0, 0, HasAlpha ? (byte)0 : (byte)255);
            for (int i = 0; i < mPixels.Length; i++)
            {
                mPixels[i] = clear;
            }
        }

        private void CheckReadable()
        {
            if (!isReadable)
            {
                throw new InvalidOperationException("Texture '" + name + "' is not readable.");
            }
        }

        public Color32[] GetPixels32()
        {
            return GetPixels32(0);
        }

        public Color32[] GetPixels32(int miplevel)
        {
            CheckReadable();
            return (Color32[])mPixels.Clone();
        }

        public void SetPixels32(Color32[] colors)
        {
            SetPixels32(colors, 0);
        }

        public void SetPixels32(Color32[] colors, int miplevel)
        {
            CheckReadable();
            if (colors.Length != mPixels.Length)
            {
                throw new ArgumentException("Array size must be at least width*height");
            }
            var pixels = new Color32[colors.Length];
            for (int i = 0; i < colors.Length; i++)
            {
                var c = colors[i];
                if (!HasAlpha)
                {
                    c.a = 255;
                }
                pixels[i] = c;
            }
            mPixels = pixels;
            mPixelsOwner = System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
        }

        public Color[] GetPixels()
        {
            var p = GetPixels32();
            var result = new Color[p.Length];
            for (int i = 0; i < p.Length; i++)
            {
                result[i] = p[i];
            }
            return result;
        }

        public void SetPixels(Color[] colors)
        {
            var p = new Color32[colors.Length];
            for (int i = 0; i < p.Length; i++)
            {
                p[i] = colors[i];
            }
            SetPixels32(p);
        }

        public Color GetPixel(int x, int y)
        {
            CheckReadable();
            x = Mathf.Clamp(x, 0, width - 1);
            y = Mathf.Clamp(y, 0, height - 1);
            return mPixels[y * width + x];
        }

        public void SetPixel(int x, int y, Color color)
        {
            CheckReadable();
            Color32 c = color;
            if (!HasAlpha)
            {
                c.a = 255;
            }
            OwnPixels();
            mPixels[y * width + x] = c;
        }

        public void Apply()
        {
            Apply(true, false);
        }

        public void Apply(bool updateMipmaps, bool makeNoLongerReadable = false)
        {
            CheckReadable();
            applyCount++;
            if (makeNoLongerReadable)
            {
                isReadable = false;
            }
        }

        /// <summary>Resizes the texture; its pixels become undefined (cleared here).</summary>
        public bool Reinitialize(int width, int height)
        {
            CheckReadable();
            Allocate(width, height);
            return true;
        }

        public bool Resize(int width, int height)
        {
            return Reinitialize(width, height);
        }

        public bool Resize(int width, int height, TextureFormat format, bool hasMipMap)
        {
            this.format = format;
            mipChain = hasMipMap;
            return Reinitialize(width, height);
        }

        /// <summary>
        /// Copies from RenderTexture.active. The stand-in draws nothing, so a render texture holds
        /// the pixels the host handed it (RenderTexture.SetPixels32), else black.
        /// </summary>
        public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps = true)
        {
            CheckReadable();
            OwnPixels();
            var rt = RenderTexture.active;
            int w = (int)source.width, h = (int)source.height;
            for (int y = 0; y < h; y++)
            {
                for (int x = 0; x < w; x++)
                {
                    int tx = destX + x, ty = destY + y;
                    if (tx < 0 || ty < 0 || tx >= width || ty >= height)
                    {
                        continue;
                    }
                    var c = rt != null ? rt.GetPixel32((int)source.x + x, (int)source.y + y) : new Color32(0, 0, 0, 255);
                    if (!HasAlpha)
                    {
                        c.a = 255;
                    }
                    mPixels[ty * width + tx] = c;
                }
            }
        }
    }
}
