// Stand-in for UnityEngine.Collider (Unity 3D physics), the Raycast that LuaUtil calls: the stand-in has no shapes, so no ray hits.
namespace UnityEngine
{
    public partial class Collider
    {
        public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = default(RaycastHit);
            return false;
        }
    }
}
