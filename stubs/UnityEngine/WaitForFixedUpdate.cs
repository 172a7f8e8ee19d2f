// Stand-in for UnityEngine.WaitForFixedUpdate (Unity engine, not available here): resumes after the next FixedUpdate.
namespace UnityEngine
{
    public sealed partial class WaitForFixedUpdate : YieldInstruction
    {
    }
}
