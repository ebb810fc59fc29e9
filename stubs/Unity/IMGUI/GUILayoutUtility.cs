// Stand-in for Unity's API: UnityEngine.GUILayoutUtility, rects from the running layout of UnityStandIn.Imgui.
using UnityStandIn;

namespace UnityEngine
{
    public static class GUILayoutUtility
    {
        public static Rect GetLastRect()
        {
            return Imgui.LastRect;
        }

        public static Rect GetRect(float width, float height, params GUILayoutOption[] options)
        {
            return Imgui.Place(width, height, null, options);
        }

        public static Rect GetRect(float width, float height, GUIStyle style, params GUILayoutOption[] options)
        {
            return Imgui.Place(width, height, style, options);
        }

        /// <summary>
        /// The maximums are ignored and the minimums used, whereas Unity may grow the rect up to
        /// the maximums.
        /// </summary>
        public static Rect GetRect(float minWidth, float maxWidth, float minHeight, float maxHeight, GUIStyle style, params GUILayoutOption[] options)
        {
            return Imgui.Place(minWidth, minHeight, style, options);
        }

        public static Rect GetRect(GUIContent content, GUIStyle style, params GUILayoutOption[] options)
        {
            return Imgui.Place(content, style, 0, options);
        }
    }
}
