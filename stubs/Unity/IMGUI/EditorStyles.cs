// Stand-in for Unity's API: UnityEditor.EditorStyles, the editor's plain built-in styles.
using UnityEngine;

namespace UnityEditor
{
    public static class EditorStyles
    {
        /// <summary>
        /// Blank styles here, unlike Unity's skin-based ones.
        /// </summary>
        public static GUIStyle label { get; } = new GUIStyle();

        public static GUIStyle foldout { get; } = new GUIStyle();

        public static GUIStyle helpBox { get; } = new GUIStyle { wordWrap = true };

        public static GUIStyle miniButton { get; } = new GUIStyle();
    }
}
