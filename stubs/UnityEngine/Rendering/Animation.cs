// Stand-in for UnityEngine.Animation and AnimationState (Unity engine, not available here): named states with their play values; nothing is sampled.
using System.Collections.Generic;

namespace UnityEngine
{
    public partial class AnimationState
    {
        public string name { get; set; }
        public bool enabled { get; set; }
        public float speed { get; set; } = 1f;
        public float time { get; set; }
        public float length { get; set; }
        public float weight { get; set; }

        public float normalizedTime
        {
            get { return length > 0 ? time / length : 0; }
            set { time = value * length; }
        }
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

        /// <summary>Stand-in only: adds a clip of that name and length.</summary>
        public AnimationState AddState(string name, float length)
        {
            var state = new AnimationState { name = name, length = length };
            mStates[name] = state;
            return state;
        }

        public bool isPlaying
        {
            get
            {
                foreach (var s in mStates.Values)
                {
                    if (s.enabled)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        /// <summary>Starts the named clip from the beginning and stops the others.</summary>
        public bool Play(string animation)
        {
            var state = this[animation];
            if (state == null)
            {
                return false;
            }
            Stop();
            state.enabled = true;
            state.time = 0;
            state.weight = 1;
            return true;
        }

        public void Stop()
        {
            foreach (var s in mStates.Values)
            {
                s.enabled = false;
            }
        }
    }
}
