// Stand-in for UnityEngine.AssetBundleCreateRequest (Unity engine, not available here): the result of an asynchronous bundle load.
namespace UnityEngine
{
    public partial class AssetBundleCreateRequest : AsyncOperation
    {
        public AssetBundle assetBundle { get; internal set; }
    }
}
