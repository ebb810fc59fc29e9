// Stand-in for Unity's API: UnityEngine.UIElements event base, callback delegate and propagation phase.
namespace UnityEngine.UIElements
{
    public abstract class EventBase
    {
    }

    public delegate void EventCallback<in TEventType>(TEventType evt);

    public enum TrickleDown
    {
        NoTrickleDown
    }
}
