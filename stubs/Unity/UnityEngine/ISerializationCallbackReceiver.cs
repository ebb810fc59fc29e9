// Stand-in for Unity's API: UnityEngine.ISerializationCallbackReceiver, hooks around (de)serialisation.
namespace UnityEngine
{
    public interface ISerializationCallbackReceiver
    {
        void OnBeforeSerialize();

        void OnAfterDeserialize();
    }
}
