// Stand-in for Unity's API: UnityEditor.Experimental.GraphView.EdgeConnector, makes the edges a port drags and tells its listener.
using UnityEngine.UIElements;

namespace UnityEditor.Experimental.GraphView
{
    public abstract class EdgeConnector : Manipulator
    {
        internal IEdgeConnectorListener Listener { get; set; }

        internal abstract Edge CreateEdge();
    }
}
