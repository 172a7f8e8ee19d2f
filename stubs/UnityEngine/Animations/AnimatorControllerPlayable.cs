// Stand-in for UnityEngine.Animations.AnimatorControllerPlayable (Unity engine, not available here): the controller handed to state callbacks.
namespace UnityEngine.Animations
{
    public partial struct AnimatorControllerPlayable
    {
    }
}
