// Stand-in for UnityEngine.WaitForSeconds (Unity engine, not available here): waits on the frame loop's scaled clock (Time.time).
namespace UnityEngine
{
    public sealed partial class WaitForSeconds : YieldInstruction
    {
        internal readonly float Seconds;

        public WaitForSeconds(float seconds)
        {
            Seconds = seconds;
        }
    }
}
