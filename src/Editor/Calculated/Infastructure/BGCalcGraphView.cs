/*
 * Editor canvas that mirrors a model graph as node and edge views and writes user edits back to
 * it. The constructor wires manipulators, the node search dialog, copy/paste and an overlay, then
 * calls Build, which clears the canvas, creates one view per unit and redraws edges from the
 * model's port connections. While Build runs, multiUpdate makes GraphViewChanged skip model
 * writes. Otherwise, removed node views remove their units, and moved node views store their new
 * positions, each inside a graph batch.
 */
using System.Collections.Generic;
using System.Linq;
using BansheeGz.BGDatabase;
using UnityEditor.Experimental.GraphView;
using UnityEngine;
using UnityEngine.UIElements;
using Button = UnityEngine.UIElements.Button;

namespace BansheeGz.BGDatabase.Editor
{
    public class BGCalcGraphView : GraphView
    {

	    private BGCalcSearchTreeProvider nodeSearchProvider;
		private readonly BGCalcGraphViewContext context;
		private readonly BGCalcGraph graph;
		private readonly BGCalcTypeCode resultCode;
		private BGCalcNodeViewStart startNode;
		private Vector2 localMousePosition;

		/// <summary>
		/// True only during Build; while it is set, GraphViewChanged leaves the model alone, and
		/// NoModelPropagation exposes this.
		/// </summary>
		private bool multiUpdate;

		public Vector2 LocalMousePosition => localMousePosition;
		public BGCalcGraph Graph => graph;
		public BGCalcNodeViewStart StartNode => startNode;
		public BGCalcTypeCode ResultCode => resultCode;
		public BGCalcGraphViewContext Context => context;
		public bool NoModelPropagation => multiUpdate;

		/// <summary>
		/// Created on first access; choosing a search entry is routed to the private AddNode
		/// overload.
		/// </summary>
		public BGCalcSearchTreeProvider NodeSearchProvider
		{
			get
			{
				if (nodeSearchProvider != null) return nodeSearchProvider;
				nodeSearchProvider = BGCalcSearchTreeProvider.Get(context);
				nodeSearchProvider.OnSelect = AddNode;
				return nodeSearchProvider;
			}
		}

		public BGCalcGraphView(BGCalcGraphViewContext context)
		{
			this.context = context;
			graph = context.Graph;
			resultCode = context.ResultCode;
			
			// Registered before Build, so the removals Build causes reach this callback but are
			// ignored because multiUpdate is set.
			graphViewChanged = GraphViewChanged;
			
			SetupZoom(0.05f, ContentZoomer.DefaultMaxScale);
			this.AddManipulator(new ContentDragger());
			this.AddManipulator(new SelectionDragger());
			this.AddManipulator(new RectangleSelector());
			this.AddManipulator(new ClickSelector());
			nodeCreationRequest=OpenNodeDialog;
			Build();

			//add buttons
			var overlay = new BGCalcGraphOverlay(graph, this);
			overlay.BringToFront();
			Add(overlay);

			//paste
			var pao = new BGCalcCopyPaste(this);
			this.serializeGraphElements = pao.Serialize;
			this.unserializeAndPaste = pao.UnserializeAndPaste;

			RegisterCallback<MouseDownEvent>(OnMouseDown, TrickleDown.NoTrickleDown);
        }

		/// <summary>
		/// bulk update of graph from model
		/// </summary>
		public void Build()
		{
			// Set first so that clearing and re-adding views does not remove units from the model;
			// finally resets it even if building a view throws.
			multiUpdate = true;
			try
			{
				ClearNodes();
				var nodeViews = new List<BGCalcNodeView>();

				//add nodes
                graph.ForEachUnit(units => {
                    var nv = AddNode(units);
                    nodeViews.Add(nv);
                });
                
				//connect nodes
				ConnectNodes(nodeViews);
			}
			finally
			{
				multiUpdate = false;
			}
		}

		/// <summary>
		/// remove all nodes
		/// </summary>
		public void ClearNodes()
		{
            var nodes = this.Query<BGCalcNodeView>().ToList();
            DeleteElements(nodes);

            var edges = this.Query<BGCalcEdgeView>().ToList();
            DeleteElements(edges);
		}
		
		/// <summary>
		/// connect all ports of all nodeViews
		/// </summary>
		public List<BGCalcEdgeView> ConnectNodes(List<BGCalcNodeView> nodeViews)
		{
			var edges = new List<BGCalcEdgeView>();

			// Edges are created only from ports whose model IsSingle, using the first entry of
			// ConnectedPorts; a connection between two non-single ports gets no edge here.
			foreach (var node in nodeViews)
			foreach (var port in node.FindPorts(p => p.Port.IsSingle))
			{
				if (!port.Port.IsConnected) continue;
					
				var anotherPortModel = port.Port.ConnectedPorts[0];
				// A null model port, no view for its unit, or no matching port view each skip this
				// port instead of failing.
				if (anotherPortModel == null) continue;

				var anotherNode = FindNode(n => n.Unit == anotherPortModel.Unit);
				if (anotherNode == null) continue;
					
				var anotherPort = anotherNode.FindPort(p => p.Port == anotherPortModel);
				if (anotherPort == null) continue;
				
				//connect
				var edge = port.ConnectGuiOnly(anotherPort);
				edges.Add(edge);
				AddElement(edge);

			}
			return edges;
		}

		/// <summary>
		/// add nodeView for the graph's unit
		/// </summary>
		public BGCalcNodeView AddNode(BGCalcUnitI unit)
		{
			// The factory chooses the view type; the view for graph.StartUnit is cast to
			// BGCalcNodeViewStart and kept as startNode.
			var view = BGCalcNodeViewFactory.Create(this, unit);
                
			//update start node
			if (view.Unit == graph.StartUnit) startNode= (BGCalcNodeViewStart) view;

			//set position
			view.SetPosition(new Rect(unit.Position, Vector2.one));
                
			AddElement(view);
			return view;
		}

		public BGCalcNodeView FindNode(System.Predicate<BGCalcNodeView> filter)
		{
			// Returns the first node view passing the filter, or the first node view when filter
			// is null; nodes of other types are skipped.
			var nodesInner = nodes;
			foreach (var node in nodesInner.ToList())
			{
				if(!(node is BGCalcNodeView nodeView))continue;
				if ((filter == null || filter(nodeView))) return nodeView;
			}
			return null;
		}

		private GraphViewChange GraphViewChanged(GraphViewChange change)
		{
			//need to update model
			if (multiUpdate) return change;

			//remove 
            if (change.elementsToRemove != null && change.elementsToRemove.Count > 0) Graph.Batch(() =>
            {
	            // Only node views remove units; removed edges are not written to the model by this
	            // callback.
	            foreach (var elem in change.elementsToRemove)
	            {
		            if(!(elem is BGCalcNodeView nodeView))continue;
		            graph.RemoveUnit(nodeView.Unit);
	            }
            });

            //update positions
            if (change.movedElements!=null && change.movedElements.Count>0) Graph.Batch(() =>
            {
	            foreach (var elem in change.movedElements)
	            {
		            if(!(elem is BGCalcNodeView nodeView))continue;
		            // The view's top-left corner becomes the unit's Position, which is what Build
		            // and AddNode use to place views.
		            var position = nodeView.GetPosition();
		            nodeView.Unit.Position = position.position;
	            }
            });
            
			return change;
		}
		
		public override List<Port> GetCompatiblePorts(Port startPort, NodeAdapter nodeAdapter)
		{
			// A target qualifies only if it is a BGCalcPortView whose CanConnectTo accepts the
			// start port.
			var startBGCalcPort = startPort as BGCalcPortView;
			return ports.ToList().Where(target =>
			{
				var targetBGCalcPort = target as BGCalcPortView;
				return targetBGCalcPort != null && targetBGCalcPort.CanConnectTo(startBGCalcPort);
			}).ToList();
		}

        public Vector2 ToGraphCoordinates(Vector2 position) { return contentViewContainer.WorldToLocal(position); }
        public Vector2 ToWorldCoordinates(Vector2 position) { return contentViewContainer.LocalToWorld(position); }

        public void Release()
        {
	        var nodesInner = nodes;
	        foreach (var node in nodesInner.ToList())
	        {
		        if(!(node is BGCalcNodeView nodeView))continue;
		        nodeView.Release();
	        }
        }

        /// <summary>
        /// return graph coordinates position using a non-graph position in the current edit-window
        /// </summary>
        public Vector2 GetGraphMousePosition( Vector2 pos) {
            // Subtracts the last window's origin and a further 22 pixels vertically before
            // converting, so BGCalcWindow.LastWindow must be set.
            var localPos = BGCalcWindow.LastWindow.rootVisualElement.ChangeCoordinatesTo(BGCalcWindow.LastWindow.rootVisualElement.parent, pos - BGCalcWindow.LastWindow.position.position - new Vector2(0, 22));
            return ToGraphCoordinates(localPos);
        }

        bool AddNode(SearchTreeEntry entry, SearchWindowContext seachContext)
        {
	        // When ShowInfo reports that the byte.MaxValue (255) unit limit is reached, no unit is
	        // added.
	        if (BGEditorUtility.ShowInfo(graph.UnitsCount >= byte.MaxValue, string.Format(Msg.Calculated_Error_MAX_COUNT, byte.MaxValue))) return true;
	        
	        var unit=((BGCalcUnitDefinition) entry.userData).Create();
	        graph.AddUnit(unit);
	        var view = BGCalcNodeViewFactory.Create(this, unit);

	        // Same conversion as GetGraphMousePosition but without the 22-pixel offset; the result
	        // goes to both the unit and the view so they agree.
	        var localPos = BGCalcWindow.LastWindow.rootVisualElement.ChangeCoordinatesTo(BGCalcWindow.LastWindow.rootVisualElement.parent, seachContext.screenMousePosition - BGCalcWindow.LastWindow.position.position);
	        var position = view.Graph.ToGraphCoordinates(localPos);
	        unit.Position = position;
	        view.SetPosition(new Rect(position, Vector2.one));

	        AddElement(view);
	        return true;
        }

	    void OpenNodeDialog(NodeCreationContext c)
	    {
		    SearchWindow.Open(new SearchWindowContext(c.screenMousePosition), NodeSearchProvider);
	    }

        void OnMouseDown(MouseDownEvent evt)
        {
            // Removes the pan offset and divides by zoom; for example, a click at (300,200) with
            // pan (100,0) and scale 2 gives (100,100).
            localMousePosition = (evt.localMousePosition - new Vector2(viewTransform.position.x, viewTransform.position.y))/scale;
        }
    }

}
