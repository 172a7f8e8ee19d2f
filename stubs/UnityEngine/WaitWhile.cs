// Stand-in for UnityEngine.WaitWhile (Unity engine, not available here): waits while the predicate is true.
using System;

namespace UnityEngine
{
    public sealed partial class WaitWhile : CustomYieldInstruction
    {
        private readonly Func<bool> mPredicate;

        public WaitWhile(Func<bool> predicate)
        {
            mPredicate = predicate;
        }

        public override bool keepWaiting
        {
            get { return mPredicate(); }
        }
    }
}
