// Stand-in for UnityEngine.WaitForEndOfFrame (Unity engine, not available here): resumes after LateUpdate of the frame.
namespace UnityEngine
{
    public sealed partial class WaitForEndOfFrame : YieldInstruction
    {
    }
}
