// Stand-in for UnityEngine.Sprite and UnityEngine.Sprites.DataUtility (Unity engine, not available here): a rect of a texture with its quad geometry.
namespace UnityEngine
{
    public partial class Sprite : Object
    {
        /// <summary>A full-rect sprite: a quad of 4 vertices (in units) and 2 triangles.</summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f)
        {
            var s = new Sprite();
            s.texture = texture;
            s.rect = rect;
            s.textureRect = rect;
            s.pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height);
            s.pixelsPerUnit = pixelsPerUnit;
            var size = new Vector3(rect.width / pixelsPerUnit, rect.height / pixelsPerUnit, 0);
            var min = new Vector2(-pivot.x * size.x, -pivot.y * size.y);
            var max = new Vector2(min.x + size.x, min.y + size.y);
            s.bounds = new Bounds(new Vector3((min.x + max.x) / 2, (min.y + max.y) / 2, 0), size);
            s.vertices = new[] { min, new Vector2(min.x, max.y), max, new Vector2(max.x, min.y) };
            float tw = texture != null ? texture.width : rect.width, th = texture != null ? texture.height : rect.height;
            float u0 = rect.xMin / tw, v0 = rect.yMin / th, u1 = rect.xMax / tw, v1 = rect.yMax / th;
            s.uv = new[] { new Vector2(u0, v0), new Vector2(u0, v1), new Vector2(u1, v1), new Vector2(u1, v0) };
            s.triangles = new ushort[] { 0, 1, 2, 2, 3, 0 };
            return s;
        }

        public Texture2D texture { get; private set; }
        public Texture2D associatedAlphaSplitTexture { get; set; }
        public Rect rect { get; private set; }
        public Rect textureRect { get; private set; }
        public Vector2 pivot { get; private set; }
        public float pixelsPerUnit { get; private set; }
        public Bounds bounds { get; private set; }
        public Vector2[] vertices { get; private set; }
        public Vector2[] uv { get; private set; }
        public ushort[] triangles { get; private set; }

        /// <summary>Stand-in only: transparent pixels trimmed from each side (left, bottom, right, top).</summary>
        public Vector4 padding { get; set; }

        /// <summary>Stand-in only: replaces the mesh, as a tight or custom outline would.</summary>
        public void OverrideGeometry(Vector2[] vertices, Vector2[] uv, ushort[] triangles)
        {
            this.vertices = vertices;
            this.uv = uv;
            this.triangles = triangles;
        }
    }
}

namespace UnityEngine.Sprites
{
    public static partial class DataUtility
    {
        /// <summary>The sprite's texture rect in 0..1 texture coordinates (xMin, yMin, xMax, yMax).</summary>
        public static Vector4 GetOuterUV(Sprite sprite)
        {
            var r = sprite.textureRect;
            float tw = sprite.texture != null ? sprite.texture.width : r.width;
            float th = sprite.texture != null ? sprite.texture.height : r.height;
            return new Vector4(r.xMin / tw, r.yMin / th, r.xMax / tw, r.yMax / th);
        }

        public static Vector4 GetPadding(Sprite sprite)
        {
            return sprite.padding;
        }
    }
}
