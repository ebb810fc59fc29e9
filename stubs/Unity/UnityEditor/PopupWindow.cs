// Stand-in for Unity's API: UnityEditor.PopupWindow, a window shown as a popup.
namespace UnityEditor
{
    public class PopupWindow : EditorWindow
    {
    }
}
