// Stand-in for UnityEngine.YieldInstruction (Unity engine, not available here): the base of what a coroutine may yield.
namespace UnityEngine
{
    public partial class YieldInstruction
    {
    }
}
