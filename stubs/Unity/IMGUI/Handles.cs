// Stand-in for Unity's API: UnityEditor.Handles, scene-view handle drawing; draws nothing here.
using UnityEngine;

namespace UnityEditor
{
    public static class Handles
    {
        public static Color color { get; set; } = Color.white;
    }
}
