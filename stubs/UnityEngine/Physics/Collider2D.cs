// Stand-in for UnityEngine.Collider2D (Unity 2D physics): a component with no physics; trigger messages are sent by a host or test.
namespace UnityEngine
{
    public partial class Collider2D : Behaviour
    {
    }
}
