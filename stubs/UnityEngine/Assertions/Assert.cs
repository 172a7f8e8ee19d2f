// Stand-in for UnityEngine.Assertions (Unity engine, not available here): the namespace the UI scripts import; no assertion is called.
namespace UnityEngine.Assertions
{
    public static partial class Assert
    {
    }
}
