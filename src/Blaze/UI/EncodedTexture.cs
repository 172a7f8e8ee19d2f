/*
 * Decodes image bytes from a text asset into a new texture and makes it the main texture of the
 * given material.
 */
using UnityEngine;

namespace Blaze.UI {
    public class EncodedTexture : MonoBehaviour {
        public TextAsset Asset;
        public Material Material;
        public Vector2 Size;

        private void Start () {
            int width = (int) Size.x, height = (int) Size.y;
            var texture = new Texture2D(width, height, TextureFormat.RGB24, false);
            texture.LoadImage(Asset.bytes, true);
            Material.mainTexture = texture;
            Asset = null;
        }
    }
}
