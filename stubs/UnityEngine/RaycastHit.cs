// Stand-in for UnityEngine.RaycastHit (Unity 3D physics): what a ray hit, as values.
namespace UnityEngine
{
    public partial struct RaycastHit
    {
    }
}
