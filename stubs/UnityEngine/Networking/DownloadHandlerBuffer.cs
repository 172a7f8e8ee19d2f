// Stand-in for UnityEngine.Networking.DownloadHandlerBuffer (Unity engine, not available here): keeps the response in memory.
namespace UnityEngine.Networking
{
    public partial class DownloadHandlerBuffer : DownloadHandler
    {
    }
}
