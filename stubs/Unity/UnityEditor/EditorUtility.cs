// Stand-in for Unity's API: UnityEditor.EditorUtility; dialogs and file panels answer as the host set (UnityStandIn.Windows).
using UnityEngine;
using UnityStandIn;

namespace UnityEditor
{
    public static class EditorUtility
    {
        public static bool DisplayDialog(string title, string message, string ok)
        {
            return DisplayDialog(title, message, ok, "");
        }

        /// <summary>
        /// Shows no dialog and ignores the button labels in this stub; it logs the title and
        /// message and returns the answer the host set, unlike Unity.
        /// </summary>
        public static bool DisplayDialog(string title, string message, string ok, string cancel)
        {
            Debug.Log(title + ": " + message);
            return Windows.DialogAnswer;
        }

        public static void DisplayProgressBar(string title, string info, float progress)
        {
        }

        public static void ClearProgressBar()
        {
        }

        public static void SetDirty(Object target)
        {
        }

        public static string OpenFilePanel(string title, string directory, string extension)
        {
            return Windows.PanelAnswer;
        }

        public static string OpenFolderPanel(string title, string folder, string defaultName)
        {
            return Windows.PanelAnswer;
        }

        public static string SaveFilePanel(string title, string directory, string defaultName, string extension)
        {
            return Windows.PanelAnswer;
        }

        public static string SaveFilePanelInProject(string title, string defaultName, string extension, string message)
        {
            return Windows.PanelAnswer;
        }
    }
}
