// Stand-in for UnityEngine.WaitUntil (Unity engine, not available here): waits until the predicate is true.
using System;

namespace UnityEngine
{
    public sealed partial class WaitUntil : CustomYieldInstruction
    {
        private readonly Func<bool> mPredicate;

        public WaitUntil(Func<bool> predicate)
        {
            mPredicate = predicate;
        }

        public override bool keepWaiting
        {
            get { return !mPredicate(); }
        }
    }
}
