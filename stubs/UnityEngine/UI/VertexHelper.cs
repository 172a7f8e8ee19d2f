// Stand-in for UnityEngine.UI.VertexHelper and UIVertex (Unity UI, not available here): collects the vertices and triangles a Graphic adds.
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public partial struct UIVertex
    {
        public Vector3 position;
        public Vector3 normal;
        public Vector4 tangent;
        public Color32 color;
        public Vector4 uv0;
        public Vector4 uv1;
    }

    public partial class VertexHelper
    {
        private readonly List<UIVertex> mVertices = new List<UIVertex>();
        private readonly List<int> mIndices = new List<int>();

        public int currentVertCount
        {
            get { return mVertices.Count; }
        }

        public void Clear()
        {
            mVertices.Clear();
            mIndices.Clear();
        }

        public void PopulateUIVertex(ref UIVertex vertex, int i)
        {
            vertex = mVertices[i];
        }

        public void SetUIVertex(UIVertex vertex, int i)
        {
            mVertices[i] = vertex;
        }

        public void AddVert(Vector3 position, Color32 color, Vector4 uv0, Vector4 uv1, Vector3 normal, Vector4 tangent)
        {
            mVertices.Add(new UIVertex { position = position, color = color, uv0 = uv0, uv1 = uv1, normal = normal, tangent = tangent });
        }

        public void AddTriangle(int idx0, int idx1, int idx2)
        {
            mIndices.Add(idx0);
            mIndices.Add(idx1);
            mIndices.Add(idx2);
        }

        /// <summary>
        /// Appends the vertices and the indices as they are (indices count from the first vertex of
        /// this stream).
        /// </summary>
        public void AddUIVertexStream(List<UIVertex> verts, List<int> indices)
        {
            var start = mVertices.Count;
            mVertices.AddRange(verts);
            foreach (var i in indices)
            {
                mIndices.Add(start + i);
            }
        }
    }
}
