// Stand-in for Unity's API: UnityEditor.Experimental.GraphView.EdgeConnector<TEdge>, creating edges of type TEdge.
namespace UnityEditor.Experimental.GraphView
{
    public class EdgeConnector<TEdge> : EdgeConnector where TEdge : Edge, new()
    {
        public EdgeConnector(IEdgeConnectorListener listener)
        {
            Listener = listener;
        }

        internal override Edge CreateEdge()
        {
            return new TEdge();
        }
    }
}
