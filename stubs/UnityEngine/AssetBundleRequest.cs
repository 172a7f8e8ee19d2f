// Stand-in for UnityEngine.AssetBundleRequest (Unity engine, not available here): the result of an asynchronous asset load.
namespace UnityEngine
{
    public partial class AssetBundleRequest : AsyncOperation
    {
        public Object asset { get; internal set; }
    }
}
