// Stand-in for Unity's API: UnityEditor.EditorGUIUtility, editor GUI sizes and helpers (light skin, blank icons, no cursors).
using UnityEngine;
using UnityStandIn;

namespace UnityEditor
{
    public static class EditorGUIUtility
    {
        private static int s_LastControlID;

        internal static ref int LastControlID
        {
            get { return ref s_LastControlID; }
        }

        public static float labelWidth { get; set; } = 150f;

        public static float fieldWidth { get; set; } = 50f;

        public static float singleLineHeight
        {
            get { return Imgui.LineHeight; }
        }

        public static float standardVerticalSpacing
        {
            get { return 2f; }
        }

        public static float currentViewWidth
        {
            get { return Imgui.ViewWidth; }
        }

        public static bool isProSkin
        {
            get { return false; }
        }

        public static string systemCopyBuffer { get; set; } = "";

        /// <summary>
        /// Any name gives empty content here, unlike Unity, which loads the named built-in icon.
        /// </summary>
        public static GUIContent IconContent(string name)
        {
            return new GUIContent();
        }

        public static void PingObject(Object obj)
        {
        }

        public static void AddCursorRect(Rect position, MouseCursor mouse)
        {
        }
    }
}
