// Stand-in for Unity's API: UnityEditor.DragAndDrop, the data of a drag; the host starts no drags, so it only holds what the code puts in.
using System.Collections.Generic;
using UnityEngine;

namespace UnityEditor
{
    public static class DragAndDrop
    {
        private static readonly Dictionary<string, object> genericData = new Dictionary<string, object>();

        public static DragAndDropVisualMode visualMode { get; set; }

        public static Object[] objectReferences { get; set; } = new Object[0];

        public static void PrepareStartDrag()
        {
            genericData.Clear();
            objectReferences = new Object[0];
        }

        public static void StartDrag(string title)
        {
        }

        public static void AcceptDrag()
        {
        }

        public static void SetGenericData(string type, object data)
        {
            genericData[type] = data;
        }

        public static object GetGenericData(string type)
        {
            object data;
            return genericData.TryGetValue(type, out data) ? data : null;
        }
    }
}
