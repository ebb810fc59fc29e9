// Stand-in for Unity's API: UnityEngine.Events.UnityAction, Unity's one-argument callback.
namespace UnityEngine.Events
{
    public delegate void UnityAction<T0>(T0 arg0);
}
