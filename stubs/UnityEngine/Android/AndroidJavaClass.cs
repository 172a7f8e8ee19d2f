// Stand-in for UnityEngine.AndroidJavaClass (Unity's JNI bridge to a Java class): static calls are recorded by AndroidJavaObject.
namespace UnityEngine
{
    public partial class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className)
            : base(className)
        {
        }
    }
}
