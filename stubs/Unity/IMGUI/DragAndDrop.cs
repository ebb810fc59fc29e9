// Stand-in for Unity's API: UnityEditor.DragAndDrop, the data of a drag, kept from StartDrag until UnityStandIn.Imgui drops it.
using System.Collections.Generic;
using UnityEngine;

namespace UnityEditor
{
    public static class DragAndDrop
    {
        private static readonly Dictionary<string, object> genericData = new Dictionary<string, object>();

        public static DragAndDropVisualMode visualMode { get; set; }

        public static Object[] objectReferences { get; set; } = new Object[0];

        internal static bool Started;

        public static void PrepareStartDrag()
        {
            genericData.Clear();
            objectReferences = new Object[0];
        }

        public static void StartDrag(string title)
        {
            Started = true;
        }

        /// <summary>
        /// Empty in this stub, unlike Unity, where it accepts the drag operation in progress.
        /// </summary>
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
