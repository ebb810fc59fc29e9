// Stand-in for Unity's API: UnityEditor.Experimental.GraphView.NodeCreationContext, where the user asked for a new node.
using UnityEngine;

namespace UnityEditor.Experimental.GraphView
{
    public struct NodeCreationContext
    {
        public Vector2 screenMousePosition;
    }
}
