/*
 * Extends the UI image so that a Simple image with an override sprite is drawn with that sprite's
 * own polygon mesh instead of a rectangle; other types, or a cleared IsPolygonEnabled, fall back
 * to the base mesh. The material is chosen by whether the active sprite has an alpha split
 * texture, and the image never takes raycasts.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Blaze.UI {
    public class FXImage : Image {
        protected FXImage () {
            useLegacyMeshGeneration = false;
        }

        private bool mIsPolygonEnabled = true;
        public bool IsPolygonEnabled {
            get {
                return mIsPolygonEnabled;
            }
            set {
                // Only a real change rebuilds the graphic.
                if (mIsPolygonEnabled == value) {
                    return;
                }
                mIsPolygonEnabled = value;
                SetAllDirty();
            }
        }
        public Material ETC1Material;
        public Material Material;
        public override Material material {
            get {
                // Sprites carrying a separate alpha texture get ETC1Material; all others, and no
                // sprite at all, get Material.
                return ActiveSprite && ActiveSprite.associatedAlphaSplitTexture != null ? ETC1Material : Material;
            }
            set {
                base.material = value;
            }
        }
        public override bool raycastTarget => false;
        private Sprite ActiveSprite {
            get { return overrideSprite == null ? sprite : overrideSprite; }
        }
        protected override void OnPopulateMesh (VertexHelper toFill) {
            if (color.a == 0f) {
                toFill.Clear();
                return;
            }
            if (overrideSprite == null) {
                base.OnPopulateMesh(toFill);
                return;
            }
            if (!mIsPolygonEnabled) {
                base.OnPopulateMesh(toFill);
                return;
            }
            switch (type) {
            case Type.Simple:
                GenerateSimpleSprite(toFill);
                break;
            case Type.Filled:
            case Type.Sliced:
            case Type.Tiled:
                base.OnPopulateMesh(toFill);
                break;
            }
        }

        private void GenerateSimpleSprite (VertexHelper vh) {
            rectTransform.GetLocalCorners(mFourCorners);

            int vertCount = overrideSprite.vertices.Length;
            var vertList = new List<UIVertex>(vertCount);

            var center = overrideSprite.bounds.center;
            // Reciprocals of the bounds size map each sprite vertex to a 0 to 1 fraction of the
            // sprite bounds.
            var invSize = new Vector2(1f / overrideSprite.bounds.size.x, 1f / overrideSprite.bounds.size.y);

            for (int i = 0; i < vertCount; i++) {
                // Bounds centered at (0,0) with size (2,1) turn vertex (0.5, 0.25) into u 0.75 and
                // v 0.75, which then interpolate between the bottom-left and top-right local
                // corners.
                float u = (overrideSprite.vertices[i].x - center.x) * invSize.x + .5f;
                float v = (overrideSprite.vertices[i].y - center.y) * invSize.y + .5f;

                mVertice.position = new Vector2(Mathf.Lerp(mFourCorners[0].x, mFourCorners[2].x, u), Mathf.Lerp(mFourCorners[0].y, mFourCorners[2].y, v));
                mVertice.color = color;
                mVertice.uv0 = overrideSprite.uv[i];
                vertList.Add(mVertice);
            }

            // The sprite's triangle indices refer to its vertex order, so they are copied
            // unchanged.
            vertCount = overrideSprite.triangles.Length;
            var triangleList = new List<int>(vertCount);
            for (int i = 0; i < vertCount; i++) {
                triangleList.Add(overrideSprite.triangles[i]);
            }

            vh.Clear();
            vh.AddUIVertexStream(vertList, triangleList);
        }
        /// <summary>
        /// Scratch buffers shared by every instance and overwritten on each call to
        /// GenerateSimpleSprite.
        /// </summary>
        private static readonly Vector3[] mFourCorners = new Vector3[4];
        private static UIVertex mVertice;
    }
}
