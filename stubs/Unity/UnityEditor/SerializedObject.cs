// Stand-in for Unity's API: UnityEditor.SerializedObject, the serialized fields of a target object, read and written by reflection.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace UnityEditor
{
    public class SerializedObject
    {
        public SerializedObject(Object obj)
        {
            targetObject = obj;
        }

        public Object targetObject { get; }

        public SerializedProperty FindProperty(string propertyPath)
        {
            return SerializedProperty.Field(this, null, targetObject.GetType(), propertyPath);
        }

        /// <summary>
        /// Always true here, since property writes already reach the target; Unity returns whether
        /// anything changed.
        /// </summary>
        public bool ApplyModifiedProperties()
        {
            return true;
        }

        public void Update()
        {
        }

        internal IEnumerable<SerializedProperty> Properties()
        {
            return SerializedProperty.SerializedFields(targetObject.GetType()).Select(field => FindProperty(field.Name));
        }
    }
}
