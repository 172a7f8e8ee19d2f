// Stand-in for UnityEngine.Collider (Unity 3D physics): a component with no physics; trigger messages are sent by a host or test.
namespace UnityEngine
{
    public partial class Collider : Component
    {
    }
}
