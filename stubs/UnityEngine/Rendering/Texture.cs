// Stand-in for UnityEngine.Texture, Texture2D, TextureFormat and FilterMode (Unity engine, not available here): textures hold their size and, for Texture2D, a CPU pixel array.
using System;

namespace UnityEngine
{
    /// <summary>
    /// Only Bilinear is defined here, and its value is 0. Unity's FilterMode also has Point (0) and
    /// Trilinear (2), and there Bilinear is 1.
    /// </summary>
    public enum FilterMode
    {
        Bilinear
    }

    public enum TextureFormat
    {
        RGB24 = 3,
        RGBA32 = 4
    }

    public partial class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
        public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
    }

    /// <summary>
    /// Pixels are stored bottom row first, as Unity returns them. A format without alpha stores
    /// alpha 255.
    /// </summary>
    public partial class Texture2D : Texture
    {
        private Color32[] mPixels;

        private Texture2D() : this(0, 0, TextureFormat.RGBA32, true)
        {
        }

        /// <summary>
        /// mipChain is ignored and no mip levels are made, unlike Unity, which builds a mip chain
        /// when it is true.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            format = textureFormat;
            Allocate(width, height);
        }

        public TextureFormat format { get; private set; }
        public bool isReadable { get; private set; } = true;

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
            get { return format != TextureFormat.RGB24; }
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
            CheckReadable();
            return (Color32[])mPixels.Clone();
        }

        public void SetPixels32(Color32[] colors)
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

        public void Apply()
        {
            Apply(true, false);
        }

        /// <summary>
        /// Nothing is uploaded to a GPU and updateMipmaps is ignored. Only makeNoLongerReadable has
        /// an effect, and it makes later reads and writes throw.
        /// </summary>
        public void Apply(bool updateMipmaps, bool makeNoLongerReadable = false)
        {
            CheckReadable();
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
