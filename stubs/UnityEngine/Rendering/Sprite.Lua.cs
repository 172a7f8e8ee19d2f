// Stand-in for UnityEngine.Sprite (Unity engine), the two-argument OverrideGeometry that LuaUtil calls: vertices in the sprite rect's pixels.
namespace UnityEngine
{
    public partial class Sprite
    {
        public void OverrideGeometry(Vector2[] vertices, ushort[] triangles)
        {
            var uv = new Vector2[vertices.Length];
            for (int i = 0; i < vertices.Length; i++)
            {
                uv[i] = new Vector2(vertices[i].x / rect.width, vertices[i].y / rect.height);
            }
            OverrideGeometry(vertices, uv, triangles);
        }
    }
}
