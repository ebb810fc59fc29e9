// Stand-in for Unity's API: UnityEngine.EventType, the kinds of IMGUI events.
namespace UnityEngine
{
    /// <summary>
    /// Lacks other Unity kinds such as KeyUp and ScrollWheel.
    /// </summary>
    public enum EventType
    {
        MouseDown = 0,
        MouseUp = 1,
        MouseDrag = 3,
        KeyDown = 4,
        Repaint = 7,
        Layout = 8,
        DragUpdated = 9,
        DragPerform = 10,
        Used = 12,
        DragExited = 15,
        MouseLeaveWindow = 17
    }
}
