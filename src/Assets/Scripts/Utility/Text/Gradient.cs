/*
 * Multiplies each vertex colour of the attached Graphic by a vertical gradient running from
 * bottomColor to topColor. ModifyMesh makes two passes over the mesh. The first pass finds the
 * lowest and highest vertex. The second pass blends each vertex by its height between those two.
 * Setting either colour marks the Graphic's vertices dirty, so the mesh is rebuilt with the new
 * colours.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Utility.Text
{
    /// <summary>
    /// Shades the vertices of its Graphic from bottomColor at the lowest vertex to topColor at the
    /// highest, multiplying each vertex's own colour.
    /// </summary>
    [RequireComponent(typeof(Graphic))]
    public class Gradient : BaseMeshEffect
    {
        [SerializeField]
        private Color mTopColor = Color.white;
        [SerializeField]
        private Color mBottomColor = Color.black;

        public Color topColor
        {
            get { return mTopColor; }
            set
            {
                mTopColor = value;
                // Without this, the new colour would show only when something else rebuilds the
                // mesh.
                refresh();
            }
        }

        public Color bottomColor
        {
            get { return mBottomColor; }
            set
            {
                mBottomColor = value;
                refresh();
            }
        }

        public override void ModifyMesh(VertexHelper vh)
        {
            if (!IsActive() || vh.currentVertCount == 0)
            {
                return;
            }
            var vertex = new UIVertex();
            // Seeded with opposite extremes so the first vertex sets both bounds.
            float minY = float.MaxValue, maxY = float.MinValue;
            for (int i = 0; i < vh.currentVertCount; i++)
            {
                vh.PopulateUIVertex(ref vertex, i);
                minY = Mathf.Min(minY, vertex.position.y);
                maxY = Mathf.Max(maxY, vertex.position.y);
            }
            var height = maxY - minY;
            for (int i = 0; i < vh.currentVertCount; i++)
            {
                vh.PopulateUIVertex(ref vertex, i);
                // If the vertices sit at y 0 and 20, a vertex at y 5 gets t = 0.25. A flat mesh
                // has height 0, so every vertex gets t = 1 and takes topColor instead of dividing
                // by zero.
                var t = height > 0 ? (vertex.position.y - minY) / height : 1f;
                // Multiplying keeps any tint already on the vertex; a white vertex simply takes
                // the gradient colour.
                vertex.color = (Color)vertex.color * Color.Lerp(mBottomColor, mTopColor, t);
                vh.SetUIVertex(vertex, i);
            }
        }

        /// <summary>
        /// Does nothing if no Graphic is attached yet.
        /// </summary>
        private void refresh()
        {
            var g = graphic;
            if (g != null)
            {
                g.SetVerticesDirty();
            }
        }
    }
}
