// Stand-in for UnityEngine.Collision (Unity physics contact data): no physics runs here; a host or test hands one to a message.
namespace UnityEngine
{
    public partial class Collision
    {
    }
}
