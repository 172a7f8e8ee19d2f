/*
 * Adds a named-method form of the Animation indexer for looking up an AnimationState.
 */
using UnityEngine;

namespace UnityEngine
{
    public static class AnimationExtension
    {
        public static AnimationState GetAnimationStateByName(this Animation animation, string animationName)
        {
            return animation[animationName];
        }
    }
}
