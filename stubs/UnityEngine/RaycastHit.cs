// Stand-in for UnityEngine.RaycastHit (Unity 3D physics): what a ray hit, as values.
namespace UnityEngine
{
    public partial struct RaycastHit
    {
        public Vector3 point { get; set; }
        public Vector3 normal { get; set; }
        public float distance { get; set; }
        public Collider collider { get; set; }
    }
}
