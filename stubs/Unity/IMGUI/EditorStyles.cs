// Stand-in for Unity's API: UnityEditor.EditorStyles, the editor's plain built-in styles.
using UnityEngine;

namespace UnityEditor
{
    public static class EditorStyles
    {
        public static GUIStyle label { get; } = new GUIStyle { name = "label" };

        public static GUIStyle foldout { get; } = new GUIStyle { name = "foldout" };

        public static GUIStyle helpBox { get; } = new GUIStyle { name = "helpBox", wordWrap = true };

        public static GUIStyle miniButton { get; } = new GUIStyle { name = "miniButton" };
    }
}
