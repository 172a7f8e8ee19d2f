// Stand-in for UnityEngine.AnimatorStateInfo (Unity engine, not available here): the state an Animator hands to state callbacks.
namespace UnityEngine
{
    public partial struct AnimatorStateInfo
    {
    }
}
