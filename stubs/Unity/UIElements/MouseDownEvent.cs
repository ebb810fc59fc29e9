// Stand-in for Unity's API: UnityEngine.UIElements.MouseDownEvent.
namespace UnityEngine.UIElements
{
    public class MouseDownEvent : EventBase
    {
        public Vector2 localMousePosition { get; internal set; }
    }
}
