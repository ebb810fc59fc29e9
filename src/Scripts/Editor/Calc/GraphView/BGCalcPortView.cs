/*
 * GraphView port bound to a calc model port, which also listens for edge drops. Direction comes
 * from the port type, where InControl and InValue become inputs, and capacity comes from IsSingle.
 * The Connect and Disconnect overrides mirror edge changes into the model for single ports, unless
 * NoModelPropagation is set on this port or on the graph. ConnectGuiOnly sets that flag so it can
 * draw edges whose model link already exists. Dropping an edge on empty space opens a search
 * window limited to units with a compatible port, and picking one creates the unit, its node, the
 * model link and the edge.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BansheeGz.BGDatabase;
using UnityEditor;
using UnityEditor.Experimental.GraphView;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UIElements;

namespace BansheeGz.BGDatabase.Editor
{
    public class BGCalcPortView : Port, IEdgeConnectorListener
    {
        private readonly BGCalcPortI m_Port;
        private readonly BGCalcNodeView m_NodeView;
        private readonly VisualElement m_Control;
        /// <summary>
        /// Set only while ConnectGuiOnly runs, so Connect skips the model update.
        /// </summary>
        private bool m_NoModelPropagation;

        public bool NoModelPropagation => m_NoModelPropagation || m_NodeView.Graph.NoModelPropagation;

        public BGCalcPortI Port => m_Port;

        public BGCalcPortView(BGCalcNodeView nodeView, BGCalcPortI port) :
            base(Orientation.Horizontal,
                port.PortType == BGCalcPortTypeEnum.InControl || port.PortType == BGCalcPortTypeEnum.InValue
                    ? Direction.Input
                    : Direction.Output,
                 port.IsSingle ? Capacity.Single : Capacity.Multi, port.Type
            )
        {
            m_NodeView = nodeView;
            m_Port = port;

            string text = port.Name;
            // Control ports show no type-code suffix; value ports show it, for example "Value
            // [Int]".
            if (port.TypeCode != null && !port.TypeCode.Equals(BGCalcTypeCodeRegistry.Control))
                text += $" [{port.TypeCode.Name}]";
            tooltip = $"{text} [{port.Type.FullName}]";
            portName = text;

            m_EdgeConnector = new EdgeConnector<BGCalcEdgeView>(this);
            this.AddManipulator(m_EdgeConnector);


            if (port is BGCalcValueInputI input)
            {
                if (input.SupportDefaultValue)
                {
                    // Inline editor for the input's default value, written back to the model on
                    // change. CheckControls hides it while the port is connected.
                    m_Control = BGCalcTypeCodeControlFactory.Create(input.TypeCode, input.DefaultValue,
                        value => input.DefaultValue = value
                    );

                    Add(m_Control);
                }
            }
        }

        //will be called, if drop makes no connection
        public void OnDropOutsidePort(Edge edge, Vector2 position)
        {
            // With both ends set, an existing edge was dragged off and released, so both ends are
            // disconnected, which also unlinks single ports in the model.
            if (edge.input != null && edge.output != null)
            {
                edge.input.Disconnect(edge);
                edge.output.Disconnect(edge);
            }
            else
            {
                var provider = BGCalcSearchTreeProvider.Get(m_NodeView.Graph.Context);
                provider.OnSelect = (entry, context) =>
                {
                    var graph = m_Port.Unit.Graph;
                    // Nothing is created once the graph already holds 255 or more units.
                    if (BGEditorUtility.ShowInfo(graph.UnitsCount >= 255,
                        string.Format("Max {0} nodes allowed", 255))) return true;


                    var worldPos = m_NodeView.Graph.GetGraphMousePosition(context.screenMousePosition);
                    var definition = (BGCalcUnitDefinition) entry.userData;

                    var unit = definition.Create();
                    graph.Batch(() =>
                    {
                        graph.AddUnit(unit);
                        unit.Position = worldPos;
                    }, true);

                    var node = BGCalcNodeViewFactory.Create(m_NodeView.Graph, unit);

                    
                    // The new node is placed at the drop point, sized from its style width and
                    // height.
                    var rect = new Rect(worldPos, new Vector2(node.style.width.value.value, node.style.height.value.value));
                    node.SetPosition(rect);
                    m_NodeView.Graph.AddElement(node);

                    var newPort = FindNewPort(unit);
                    if (newPort != null)
                    {
                        // A single port can keep only one link, so its old connection is removed
                        // before the new model link is made.
                        if (m_Port.IsSingle) DisconnectThePort();
                        m_Port.Connect(newPort);

                        var newPortView = node.FindPort(p => p.m_Port == newPort);
                        BGCalcPortView output, input;
                        // Edges always run from an output view to an input view, so this port
                        // takes whichever side matches its own direction.
                        if (Port.IsInput)
                        {
                            input = this;
                            output = newPortView;
                        }
                        else
                        {
                            input = newPortView;
                            output = this;
                        }
                        // The model link already exists, so the edge is made GUI-only to avoid
                        // linking the model a second time.
                        var edgeView = output.ConnectGuiOnly(input);
                        m_NodeView.Graph.AddElement(edgeView);
                    }
                    m_NodeView.Graph.MarkDirtyRepaint();

                    return true;
                };

                // Throwaway graph holding copies of the current graph's variables. Each candidate
                // unit is created and initialised in it, and the entry is offered only if the unit
                // has a port this one can connect to.
                var filterGraph = BGCalcGraph.NewGraph(BGCalcTypeCodeRegistry.Int);
                var vars = m_NodeView.Graph.Graph.GetVars(false);
                if (vars?.Count > 0)
                    for (var i = 0; i < vars.Count; i++)
                        vars.GetVar(i).CloneTo(filterGraph, true, false);

                //new  filter all that can't work
                provider.Filter = definition =>
                {
                    var unit = definition.Create();
                    filterGraph.Init(unit);

                    return FindNewPort(unit) != null;
                };


                // The drop position is offset by the focused window's screen position to give the
                // screen position that the search window expects.
                SearchWindow.Open(new SearchWindowContext(position + EditorWindow.focusedWindow.position.position),
                    provider);
            }
        }


        /// <summary>
        /// Removes every edge from this port and deletes the edge elements from the graph; it does
        /// nothing when the port is not connected.
        /// </summary>
        public void DisconnectThePort()
        {
            if (!connected) return;

            var edges = new List<GraphElement>();
            // Connections are copied first because DisconnectAll empties the live collection.
            foreach (var edge in connections) edges.Add(edge);
            DisconnectAll();

            if (edges.Count > 0) m_NodeView.Graph.DeleteElements(edges);
        }

        public BGCalcEdgeView ConnectGuiOnly(BGCalcPortView to)
        {
            m_NoModelPropagation = true;
            try
            {
                return ConnectTo<BGCalcEdgeView>(to);
            }
            finally
            {
                m_NoModelPropagation = false;
            }
        }

        private BGCalcPortI FindNewPort(BGCalcUnitI unit)
        {
            IEnumerable<BGCalcPortI> ports;
            // Looks at the opposite kind of port on the new unit, for example an InValue port
            // searches OutValues, and returns the first one CanConnectTo accepts, or null.
            switch (Port.PortType)
            {
                case BGCalcPortTypeEnum.InControl:
                    ports = unit.OutControls;
                    break;
                case BGCalcPortTypeEnum.OutControl:
                    ports = unit.InControls;
                    break;
                case BGCalcPortTypeEnum.InValue:
                    ports = unit.OutValues;
                    break;
                case BGCalcPortTypeEnum.OutValue:
                    ports = unit.InValues;
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }

            foreach (var newPort in ports)
                if (m_Port.CanConnectTo(newPort))
                    return newPort;

            return null;
        }

        public void OnDrop(GraphView graphView, Edge edge)
        {
            //try to use growless port like a single port
            List<Edge> toDelete = new List<Edge>();
            // When an end has single capacity, its other edges are removed so that the new edge
            // replaces them. The input end is checked first, so if both ends are single, only the
            // input's old edges are cleared.
            if (edge.input.capacity == Capacity.Single)
                toDelete.AddRange(edge.input.connections.Where(c => c != edge));
            else if (edge.output.capacity == Capacity.Single)
                toDelete.AddRange(edge.output.connections.Where(c => c != edge));

            //delete edges
            if (toDelete.Count > 0)
            {
                //disconnect
                foreach (var edgeToDelete in toDelete)
                {
                    edgeToDelete.input.Disconnect(edgeToDelete);
                    edgeToDelete.output.Disconnect(edgeToDelete);
                }

                graphView.DeleteElements(toDelete);
            }

            graphView.AddElement(edge);

            // Connecting both ends runs the Connect override on each port view, which makes the
            // model link for single ports.
            edge.input.Connect(edge);
            edge.output.Connect(edge);
        }

        public override void Connect(Edge edge)
        {
            base.Connect(edge);

            // Only single-capacity ends push the link into the model, using the model port at the
            // other end of the edge.
            if (!NoModelPropagation && m_Port.IsSingle)
            {
                var input = (BGCalcPortView) edge.input;
                var output = (BGCalcPortView) edge.output;

                m_Port.Connect(input == this ? output.m_Port : input.m_Port);
            }

            CheckControls();
        }

        public override void Disconnect(Edge edge)
        {
            // The model link is removed before the base call detaches the edge view.
            if (!NoModelPropagation && m_Port.IsSingle)
            {
                var input = (BGCalcPortView)edge.input;
                var output = (BGCalcPortView)edge.output;

                m_Port.Disconnect(input == this ? output.m_Port : input.m_Port);
            }
            
            
            base.Disconnect(edge);
            CheckControls();
        }

        public override void DisconnectAll()
        {
            base.DisconnectAll();
            CheckControls();
        }

        private void CheckControls()
        {
            if (m_Control == null) return;
            // The default-value editor is shown only while nothing feeds this input.
            m_Control.style.display = connected ? DisplayStyle.None : DisplayStyle.Flex;
        }
        

        public override string ToString()
        {
            return m_Port.Unit.Title + " " + m_Port.Name + " : " + base.ToString();
        }
        
        public bool CanConnectTo(BGCalcPortView port) => Port.CanConnectTo(port.Port);

    }
}
