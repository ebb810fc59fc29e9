// Stand-in for Unity's API: UnityEditor.Experimental.GraphView.GraphView, a plain view of nodes and edges; the host acts on it through UnityStandIn.Elements.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.UIElements;

namespace UnityEditor.Experimental.GraphView
{
    public abstract class GraphView : VisualElement
    {
        public delegate string SerializeGraphElementsDelegate(IEnumerable<GraphElement> elements);

        public delegate void UnserializeAndPasteDelegate(string operationName, string data);

        internal readonly List<GraphElement> selection = new List<GraphElement>();

        protected GraphView()
        {
            Add(contentViewContainer);
        }

        public GraphViewChanged graphViewChanged { get; set; }
        public Action<NodeCreationContext> nodeCreationRequest { get; set; }
        public SerializeGraphElementsDelegate serializeGraphElements { get; set; }
        public UnserializeAndPasteDelegate unserializeAndPaste { get; set; }
        public VisualElement contentViewContainer { get; } = new VisualElement { name = "contentViewContainer" };
        public ITransform viewTransform => contentViewContainer.transform;
        public float scale => viewTransform.scale.x;
        public List<Node> nodes => contentViewContainer.Query<Node>().ToList();
        public List<Port> ports => contentViewContainer.Query<Port>().ToList();

        public abstract List<Port> GetCompatiblePorts(Port startPort, NodeAdapter nodeAdapter);

        /// <summary>
        /// Does nothing here; Unity's SetupZoom stores the zoom limits and keeps the view's scale
        /// within them.
        /// </summary>
        public void SetupZoom(float minScaleSetup, float maxScaleSetup)
        {
        }

        public void AddElement(GraphElement graphElement)
        {
            contentViewContainer.Add(graphElement);
        }

        public void DeleteElements(IEnumerable<GraphElement> elementsToRemove)
        {
            var change = RaiseChanged(new GraphViewChange { elementsToRemove = elementsToRemove.ToList() });
            if (change.elementsToRemove == null) return;
            foreach (var element in change.elementsToRemove)
            {
                if (element is Edge edge)
                {
                    if (edge.input != null && edge.input.connections.Contains(edge)) edge.input.Disconnect(edge);
                    if (edge.output != null && edge.output.connections.Contains(edge)) edge.output.Disconnect(edge);
                }
                element.parent?.Remove(element);
                selection.Remove(element);
            }
        }

        public void ClearSelection()
        {
            selection.Clear();
        }

        public void AddToSelection(GraphElement selectable)
        {
            selection.Add(selectable);
        }

        internal GraphViewChange RaiseChanged(GraphViewChange change)
        {
            return graphViewChanged == null ? change : graphViewChanged(change);
        }
    }
}
