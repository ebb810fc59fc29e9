// Stand-in for Unity's API: the small UnityEditor GUI enums (help box message type, mouse cursor, drag-and-drop mode).
namespace UnityEditor
{
    public enum MessageType
    {
        Info,
        Warning,
        Error
    }

    public enum MouseCursor
    {
        Link,
        ResizeHorizontal,
        ResizeVertical
    }

    public enum DragAndDropVisualMode
    {
        Copy,
        Link
    }
}
