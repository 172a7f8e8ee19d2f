using UnityEngine;

namespace Blaze.FX
{
    /// <summary>
    /// Resizes textures in place on the CPU. The texture must be readable, and stays readable.
    /// </summary>
    public static class TextureScale
    {
        /// <summary>Nearest-neighbour resize to width x height.</summary>
        public static void Point(Texture2D texture, int width, int height)
        {
            var src = texture.GetPixels32();
            int srcW = texture.width, srcH = texture.height;
            var dst = new Color32[width * height];
            for (int y = 0; y < height; y++)
            {
                int sy = Mathf.Min(srcH - 1, (int)((float)y * srcH / height));
                for (int x = 0; x < width; x++)
                {
                    int sx = Mathf.Min(srcW - 1, (int)((float)x * srcW / width));
                    dst[y * width + x] = src[sy * srcW + sx];
                }
            }
            texture.Reinitialize(width, height);
            texture.SetPixels32(dst);
            texture.Apply();
        }
    }
}
