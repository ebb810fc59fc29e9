// Stand-in for Unity's API: UnityEditor.Undo; there is no undo history, so recording does nothing.
using System;
using UnityEngine;
using Object = UnityEngine.Object;

namespace UnityEditor
{
    public static class Undo
    {
        public static void RecordObject(Object objectToUndo, string name)
        {
        }

        public static void RecordObjects(Object[] objectsToUndo, string name)
        {
        }

        public static T AddComponent<T>(GameObject gameObject) where T : Component
        {
            return gameObject.AddComponent<T>();
        }

        public static Component AddComponent(GameObject gameObject, Type type)
        {
            return gameObject.AddComponent(type);
        }
    }
}
