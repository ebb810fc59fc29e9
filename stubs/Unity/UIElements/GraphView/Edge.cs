// Stand-in for Unity's API: UnityEditor.Experimental.GraphView.Edge, a connection from an output port to an input port.
namespace UnityEditor.Experimental.GraphView
{
    public class Edge : GraphElement
    {
        public Port input { get; set; }
        public Port output { get; set; }
    }
}
