// Stand-in for UnityEngine.Animation and AnimationState (Unity engine, not available here): named states; nothing is sampled.
using System.Collections.Generic;

namespace UnityEngine
{
    public partial class AnimationState
    {
    }

    public partial class Animation : Behaviour
    {
        private readonly Dictionary<string, AnimationState> mStates = new Dictionary<string, AnimationState>();

        /// <summary>The state of the clip of that name, null when there is none.</summary>
        public AnimationState this[string name]
        {
            get
            {
                AnimationState state;
                return name != null && mStates.TryGetValue(name, out state) ? state : null;
            }
        }
    }
}
