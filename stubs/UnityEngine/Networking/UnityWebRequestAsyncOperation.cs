// Stand-in for UnityEngine.Networking.UnityWebRequestAsyncOperation (Unity engine, not available here): done on the frame loop's thread after the request ends.
namespace UnityEngine.Networking
{
    public partial class UnityWebRequestAsyncOperation : AsyncOperation
    {
        internal void MarkDone()
        {
            Player.Post(SetDone);
        }
    }
}
