// Stand-in for Unity's API: UnityEditor.Experimental.GraphView.GraphViewChange, what the user changed in a graph view.
using System.Collections.Generic;

namespace UnityEditor.Experimental.GraphView
{
    public struct GraphViewChange
    {
        public List<GraphElement> elementsToRemove;
        public List<Edge> edgesToCreate;
        public List<GraphElement> movedElements;
    }

    public delegate GraphViewChange GraphViewChanged(GraphViewChange graphViewChange);
}
