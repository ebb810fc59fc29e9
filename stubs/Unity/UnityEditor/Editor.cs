// Stand-in for Unity's API: UnityEditor.Editor, a custom inspector over a target object (UnityStandIn.Windows.Inspect creates it).
using UnityEngine;

namespace UnityEditor
{
    /// <summary>
    /// Does nothing in this stub, unlike Unity, which redraws the inspector.
    /// </summary>
    public class Editor : ScriptableObject
    {
        private SerializedObject serialized;

        public Object target { get; internal set; }

        public SerializedObject serializedObject
        {
            get { return serialized ?? (serialized = new SerializedObject(target)); }
        }

        public virtual void OnInspectorGUI()
        {
            DrawDefaultInspector();
        }

        public bool DrawDefaultInspector()
        {
            EditorGUI.BeginChangeCheck();
            foreach (var property in serializedObject.Properties())
            {
                EditorGUILayout.PropertyField(property);
            }
            return EditorGUI.EndChangeCheck();
        }

        public void Repaint()
        {
        }
    }
}
