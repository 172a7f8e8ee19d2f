// Stand-in for UnityEngine.WaitForSecondsRealtime (Unity engine, not available here): waits on the unscaled clock (Time.unscaledTime).
namespace UnityEngine
{
    public partial class WaitForSecondsRealtime : CustomYieldInstruction
    {
        private float mWaitUntil = -1f;

        public WaitForSecondsRealtime(float time)
        {
            waitTime = time;
        }

        public float waitTime { get; set; }

        public override bool keepWaiting
        {
            get
            {
                if (mWaitUntil < 0f)
                    mWaitUntil = Time.unscaledTime + waitTime;
                if (Time.unscaledTime < mWaitUntil)
                    return true;
                mWaitUntil = -1f;
                return false;
            }
        }
    }
}
