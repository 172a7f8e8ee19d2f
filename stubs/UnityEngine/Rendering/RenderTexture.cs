// Stand-in for UnityEngine.RenderTexture (Unity engine, not available here): size and state only; nothing renders into it, the host may hand it pixels.
using System.Collections.Generic;

namespace UnityEngine
{
    public partial class RenderTexture : Texture
    {
        private static readonly List<RenderTexture> mTemporaryPool = new List<RenderTexture>();
        private bool mCreated;
        private Color32[] mPixels;

        private RenderTexture()
        {
        }

        public RenderTexture(int width, int height, int depth)
        {
            this.width = width;
            this.height = height;
            this.depth = depth;
        }

        public static RenderTexture active { get; set; }

        public int depth { get; set; }

        /// <summary>Reuses a released temporary of the same size, else makes a new one.</summary>
        public static RenderTexture GetTemporary(int width, int height, int depthBuffer = 0)
        {
            for (int i = 0; i < mTemporaryPool.Count; i++)
            {
                var rt = mTemporaryPool[i];
                if (rt.width == width && rt.height == height && rt.depth == depthBuffer)
                {
                    mTemporaryPool.RemoveAt(i);
                    return rt;
                }
            }
            var created = new RenderTexture(width, height, depthBuffer);
            created.Create();
            return created;
        }

        public static void ReleaseTemporary(RenderTexture temp)
        {
            if (temp == null)
            {
                return;
            }
            // Released temporaries stay in this pool with no limit, whereas Unity destroys pooled
            // temporaries that go unused for a few frames.
            mTemporaryPool.Add(temp);
        }

        public bool Create()
        {
            // Only sets the flag, where Unity allocates the texture on the graphics device.
            mCreated = true;
            return true;
        }

        public bool IsCreated()
        {
            return mCreated;
        }

        public void Release()
        {
            mCreated = false;
            mPixels = null;
        }

        public void DiscardContents()
        {
            mPixels = null;
        }

        /// <summary>Stand-in only: what the render texture shows (bottom row first).</summary>
        public void SetPixels32(Color32[] pixels)
        {
            mPixels = (Color32[])pixels.Clone();
        }

        internal Color32 GetPixel32(int x, int y)
        {
            if (mPixels == null || x < 0 || y < 0 || x >= width || y >= height)
            {
                return new Color32(0, 0, 0, 255);
            }
            return mPixels[y * width + x];
        }

        internal Color32[] CopyPixels()
        {
            return mPixels == null ? null : (Color32[])mPixels.Clone();
        }
    }
}
