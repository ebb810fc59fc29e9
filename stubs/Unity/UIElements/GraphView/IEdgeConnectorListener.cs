// Stand-in for Unity's API: UnityEditor.Experimental.GraphView.IEdgeConnectorListener, told where a dragged edge was dropped.
using UnityEngine;

namespace UnityEditor.Experimental.GraphView
{
    public interface IEdgeConnectorListener
    {
        void OnDropOutsidePort(Edge edge, Vector2 position);
        void OnDrop(GraphView graphView, Edge edge);
    }
}
