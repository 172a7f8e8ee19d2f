// Stand-in for UnityEngine.Graphics (Unity engine, not available here): Blit copies the source's pixels as they are (no shader runs).
namespace UnityEngine
{
    public static partial class Graphics
    {
        public static void Blit(Texture source, RenderTexture dest)
        {
            Blit(source, dest, null);
        }

        public static void Blit(Texture source, RenderTexture dest, Material mat)
        {
            Color32[] pixels = null;
            if (source is RenderTexture rt)
            {
                pixels = rt.CopyPixels();
            }
            else if (source is Texture2D t && t.isReadable)
            {
                pixels = t.GetPixels32();
            }
            if (dest != null && pixels != null && source.width == dest.width && source.height == dest.height)
            {
                dest.SetPixels32(pixels);
            }
        }
    }
}
