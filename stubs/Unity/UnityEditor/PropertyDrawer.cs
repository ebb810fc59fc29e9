// Stand-in for Unity's API: UnityEditor.PropertyDrawer, the base of [CustomPropertyDrawer] drawers.
using UnityEngine;

namespace UnityEditor
{
    public abstract class PropertyDrawer
    {
        /// <summary>
        /// Draws nothing; Unity's base draws a "No GUI Implemented" label.
        /// </summary>
        public virtual void OnGUI(Rect position, SerializedProperty property, GUIContent label)
        {
        }

        public virtual float GetPropertyHeight(SerializedProperty property, GUIContent label)
        {
            return EditorGUIUtility.singleLineHeight;
        }
    }
}
