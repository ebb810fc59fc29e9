/*
 * Reads the editor's last GUI control id from EditorGUIUtility's non-public static s_LastControlID
 * field by reflection, and looks that field up at most once.
 */
using System.Reflection;
using UnityEditor;

namespace BansheeGz.BGDatabase.Editor
{
    public static class BGLastControlIdProvider
    {
        private static bool supported;
        private static FieldInfo fiLastControlId;

        public static bool Supported
        {
            get
            {
                if (fiLastControlId != null) return true;
                if (supported) return false;
                supported = true;

                fiLastControlId = typeof(EditorGUIUtility).GetField("s_LastControlID",
                    BindingFlags.NonPublic | BindingFlags.Static);
                return fiLastControlId != null;
            }
        }

        /// <summary>
        /// Read this only after Supported has returned true; otherwise the cached FieldInfo is null
        /// and this getter throws NullReferenceException.
        /// </summary>
        public static int LastControlId
        {
            get { return (int) fiLastControlId.GetValue(null); }
        }
    }
}
