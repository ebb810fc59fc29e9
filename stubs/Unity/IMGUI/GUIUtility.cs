// Stand-in for Unity's API: UnityEngine.GUIUtility, control ids, focus and leaving the IMGUI pass.
using UnityStandIn;

namespace UnityEngine
{
    public static class GUIUtility
    {
        public static int keyboardControl { get; set; }

        public static int hotControl { get; set; }

        public static int GetControlID(FocusType focus)
        {
            return ++UnityEditor.EditorGUIUtility.LastControlID;
        }

        public static Vector2 GUIToScreenPoint(Vector2 guiPoint)
        {
            return Imgui.ToScreen(guiPoint);
        }

        public static void ExitGUI()
        {
            throw new ExitGUIException();
        }
    }
}
