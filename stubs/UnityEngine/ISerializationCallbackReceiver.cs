// Stand-in for UnityEngine.ISerializationCallbackReceiver (Unity engine, not available here): the host calls it around (de)serializing a component.
namespace UnityEngine
{
    public partial interface ISerializationCallbackReceiver
    {
        void OnBeforeSerialize();

        void OnAfterDeserialize();
    }
}
