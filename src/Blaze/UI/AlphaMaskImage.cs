/*
 * Draws a UI image as one quad over the sprite's outer UV rectangle, whatever the image type, and
 * gives each corner a second fixed UV beside the sprite UVs. OnPopulateMesh takes the quad's edges
 * from GetDrawingDimensions, which trims the sprite padding and keeps the sprite's aspect ratio
 * inside the pixel-adjusted rect.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Sprites;

namespace Blaze.UI {
    public class AlphaMaskImage : Image {
        private static readonly Vector3 mDefaultNormal = Vector3.back;
        private static readonly Vector4 mDefaultTangent = new Vector4(1, 0, 0, -1);
        protected Sprite ActiveSprite {
            get { return overrideSprite == null ? sprite : overrideSprite; }
        }

        protected override void OnPopulateMesh (VertexHelper vh) {
            // A fully transparent color yields an empty mesh rather than invisible geometry.
            if (color.a == 0f) {
                vh.Clear();
                return;
            }
            var sprite = ActiveSprite;
            var r = GetDrawingDimensions(true);
            // Without a sprite all texture coordinates collapse to zero.
            var v = sprite != null ? DataUtility.GetOuterUV(sprite) : Vector4.zero;
            var color32 = (Color32) color;

            vh.Clear();
            // Corners go bottom-left, top-left, top-right, bottom-right; the second UV set runs
            // opposite to position on x, so left corners get 1 and right corners 0, while its y
            // follows position.
            vh.AddVert(new Vector3(r.x, r.y), color32, new Vector2(v.x, v.y), new Vector2(1, 0), mDefaultNormal, mDefaultTangent);
            vh.AddVert(new Vector3(r.x, r.w), color32, new Vector2(v.x, v.w), new Vector2(1, 1), mDefaultNormal, mDefaultTangent);
            vh.AddVert(new Vector3(r.z, r.w), color32, new Vector2(v.z, v.w), new Vector2(0, 1), mDefaultNormal, mDefaultTangent);
            vh.AddVert(new Vector3(r.z, r.y), color32, new Vector2(v.z, v.y), new Vector2(0, 0), mDefaultNormal, mDefaultTangent);
            vh.AddTriangle(0, 1, 2);
            vh.AddTriangle(2, 3, 0);
        }

        /// <summary>
        /// Returns the drawn area as (xMin, yMin, xMax, yMax) in local space, which OnPopulateMesh
        /// reads as r.x, r.y, r.z and r.w.
        /// </summary>
        private Vector4 GetDrawingDimensions (bool shouldPreserveAspect) {
            var sprite = ActiveSprite;
            var padding = sprite == null ? Vector4.zero : DataUtility.GetPadding(sprite);
            var size = sprite == null ? Vector2.zero : new Vector2(sprite.rect.width, sprite.rect.height);

            var r = GetPixelAdjustedRect();
            int spriteW = Mathf.RoundToInt(size.x);
            int spriteH = Mathf.RoundToInt(size.y);

            // Padding becomes fractions of the sprite size. For a 100 px wide sprite with left
            // padding 10 and right padding 20, x spans 0.1 to 0.8 of the rect. With no sprite the
            // whole rect is drawn.
            var drawingDimensions = sprite == null ? new Vector4(0, 0, 1, 1) : new Vector4(padding.x / spriteW, padding.y / spriteH, (spriteW - padding.z) / spriteW, (spriteH - padding.w) / spriteH);

            // The rect shrinks along one axis to match the sprite's ratio and shifts by the pivot:
            // a 200x100 sprite in a 100x100 rect with pivot y 0.5 gets height 50 and y raised by
            // 25.
            if (shouldPreserveAspect && size.sqrMagnitude > 0.0) {
                var spriteRatio = size.x / size.y;
                var rectRatio = r.width / r.height;

                if (spriteRatio > rectRatio) {
                    var oldHeight = r.height;
                    r.height = r.width * (1.0f / spriteRatio);
                    r.y += (oldHeight - r.height) * rectTransform.pivot.y;
                }
                else {
                    var oldWidth = r.width;
                    r.width = r.height * spriteRatio;
                    r.x += (oldWidth - r.width) * rectTransform.pivot.x;
                }
            }
            
            drawingDimensions = new Vector4(r.x + r.width * drawingDimensions.x, r.y + r.height * drawingDimensions.y, r.x + r.width * drawingDimensions.z, r.y + r.height * drawingDimensions.w);
            return drawingDimensions;
        }
    }
}
