/*
 * Once, at Start, copies the renderer's main texture, downsizes the copy by SampleLevel, blurs it
 * with StackBlur at Strengh and shows it through a new material copied from the shared one. The
 * shared material and the source texture keep their content, and OnDestroy destroys both copies.
 */
using UnityEngine;

namespace Blaze.FX
{
    /// <summary>
    ///     一个使用<see cref="StackBlur"/>实时模糊处理的材质
    /// </summary>
    public class TextureBlurStaticEffect : MonoBehaviour
    {
        /// <summary>
        ///     图片采样比例
        /// </summary>
        [Range(0.1f, 1f)]
        public float SampleLevel = 0.125f;
        /// <summary>
        ///     模糊度
        /// </summary>
        [Range(0,20)]
        public int Strengh = 5;

        private Texture2D mTexture;
        private Material mMaterial;

        private void Start()
        {
            var mr = GetComponent<MeshRenderer>();
            var sourceTexture = (Texture2D) mr.sharedMaterial.mainTexture;
            
            var texture = mTexture = Instantiate(sourceTexture);

            // Example: a 512x256 texture at 0.125 becomes 64x32.
            var w = (int) (sourceTexture.width * SampleLevel);
            var h = (int) (sourceTexture.height * SampleLevel);
            
            TextureScale.Point(texture, w, h);

            var pixels = texture.GetPixels32();
            
            var stackBlur = new StackBlur(texture.width, texture.height,Strengh);
            
            stackBlur.Apply(pixels,Strengh);

            texture.SetPixels32(pixels);
            // Uploads without mipmaps and makes the copy no longer readable from the CPU.
            texture.Apply(false,true);

            mr.material = mMaterial = new Material(mr.sharedMaterial){mainTexture = texture};
        }

        private void OnDestroy()
        {
            // The copy and the material were made at run time, so they are released here.
            Destroy(mTexture);
            Destroy(mMaterial);
        }
    }

}
