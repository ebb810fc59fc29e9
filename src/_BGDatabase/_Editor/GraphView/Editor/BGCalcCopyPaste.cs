/*
 * Copies and pastes calculation-graph units as text. Serialize clones the units of the selected
 * node views into a detached graph, skipping the start node. It rebuilds only the links whose two
 * ends were both selected, copies input default values and saves that graph to a string.
 * UnserializeAndPaste loads such text into a scratch graph and, inside one batch, clones its
 * non-start units into the view's graph. It moves them so their top-left corner sits at the mouse,
 * rewires them the same way, rebuilds the view and selects the pasted nodes. Both directions pair
 * each source unit with its clone in a list, and the later lookups depend on that list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BansheeGz.BGDatabase;
using UnityEditor.Experimental.GraphView;
using UnityEngine;
using Object = System.Object;

namespace BansheeGz.BGDatabase.Editor
{
    public class BGCalcCopyPaste
    {
        /// <summary>
        /// View whose graph receives pasted units and whose mouse position and selection are used
        /// while pasting.
        /// </summary>
        private readonly BGCalcGraphView graphView;

        public BGCalcCopyPaste(BGCalcGraphView graphView)
        {
            this.graphView = graphView;
        }

        /// <summary>
        /// Returns null for a null or empty selection. Elements that are not node views, such as
        /// edges, are ignored; links are rebuilt from the units' own port connections instead.
        /// </summary>
        public string Serialize(IEnumerable<GraphElement> elements)
        {
            if (elements == null) return null;
            List<GraphElement> graphElements = elements.ToList();
            if (graphElements.Count == 0) return null;

            // Scratch graph that holds only the clones and is discarded once its text has been
            // saved.
            BGCalcGraph graph = BGCalcGraph.NewGraph(null);

            // Pairs of (original unit, clone). The second pass needs them to map a connected
            // original unit to its clone.
            List<Tuple<BGCalcUnitI, BGCalcUnitI>> createdUnits = new List<Tuple<BGCalcUnitI, BGCalcUnitI>>();

            foreach (GraphElement graphElement in graphElements)
            {
                if (!(graphElement is BGCalcNodeView nodeView) ||
                    nodeView is BGCalcNodeViewStart) continue;

                createdUnits.Add(Tuple.Create(nodeView.Unit, Copy(graph, nodeView.Unit)));
            }

            // The second pass runs only after every clone exists, because a link may point to a
            // unit that comes later in the selection.
            foreach (Tuple<BGCalcUnitI, BGCalcUnitI> tuple in createdUnits)
            {
                BGCalcUnitI oldUnit = tuple.Item1;
                BGCalcUnitI newUnit = tuple.Item2;

                //restore ports
                foreach (BGCalcPortI oldPort in oldUnit.Ports)
                {
                    // Ports are matched by Id, so a fresh instance of the same type must expose
                    // the same port ids; ports with no match are skipped.
                    BGCalcPortI newPort = newUnit.FindPort(oldPort.Id);
                    if (newPort == null) continue;
                    //restore inner state and connection - only for defaults
                    BGCalcPortI oldConnectedPort;

                    // Links are read only from control outputs and value inputs, the port kinds
                    // that hold ConnectedPort here. Output and error ports are therefore skipped,
                    // and each link is rebuilt once. Value inputs also carry over their default
                    // value when one is set.
                    switch (oldPort.PortType)
                    {
                        case BGCalcPortTypeEnum.Error:
                            continue;
                        case BGCalcPortTypeEnum.Output:
                            continue;
                        case BGCalcPortTypeEnum.Control:
                            oldConnectedPort = ((BGCalcControlOutputI) oldPort).ConnectedPort;
                            break;
                        case BGCalcPortTypeEnum.Value:
                            BGCalcValueInputI valueInput = (BGCalcValueInputI) oldPort;
                            oldConnectedPort = valueInput.ConnectedPort;
                            if (valueInput.HasDefaultValue) ((BGCalcValueInputI) newPort).DefaultValue = valueInput.DefaultValue;
                            break;
                        default:
                            throw new ArgumentOutOfRangeException();
                    }


                    // A link to a unit outside the selection finds no pair and is dropped, so the
                    // copied fragment only references units inside the copy.
                    if (oldConnectedPort != null)
                    {
                        BGCalcUnitI newConnectingUnit = FindPairUnit(createdUnits, oldConnectedPort.Unit);
                        if (newConnectingUnit != null)
                        {
                            //connect if both
                            BGCalcPortI portToConnect = null;
                            if (newConnectingUnit != null) portToConnect = newConnectingUnit.FindPort(oldConnectedPort.Id);
                            if (portToConnect != null) newPort.Connect(portToConnect, true);
                        }
                    }
                }
            }


            // The returned text is the input that UnserializeAndPaste loads.
            BGCalcSaverString saverString = new BGCalcSaverString(graph);
            return saverString.Save();
        }

        /// <summary>
        /// Linear search by reference over the pairs; returns null when the unit was not cloned. It
        /// is called once per linked port, so rewiring cost grows with units times links.
        /// </summary>
        private static BGCalcUnitI FindPairUnit(List<Tuple<BGCalcUnitI, BGCalcUnitI>> createdUnits, BGCalcUnitI unit)
        {
            BGCalcUnitI result = null;
            foreach (Tuple<BGCalcUnitI, BGCalcUnitI> tuple in createdUnits)
            {
                if (tuple.Item1 != unit) continue;
                result = tuple.Item2;
                break;
            }

            return result;
        }

        /// <summary>
        /// Clones a unit by instantiating its runtime type through the parameterless constructor,
        /// copying its position and, when it has any, its variables, and then adding it to the
        /// given graph. Port defaults and connections are not copied here; callers restore them
        /// afterwards by port id.
        /// </summary>
        private static BGCalcUnitI Copy(BGCalcGraph graph, BGCalcUnitI source)
        {
            BGCalcUnitI result = (BGCalcUnitI) Activator.CreateInstance(source.GetType());
            result.Position = source.Position;
            BGCalcVarLiteContainer sourceVars = source.GetVars(false);
            if (sourceVars != null && sourceVars.Count > 0)
            {
                sourceVars.CloneTo(result);
            }
            graph.AddUnit(result);
            return result;
        }


        /// <summary>
        /// Null or empty text is ignored. Copying the units, moving them and rewiring them all
        /// happen inside a single Batch call on the graph. The view is rebuilt afterwards so that
        /// node views exist for the selection step.
        /// </summary>
        public void UnserializeAndPaste(string operationName, string data)
        {
            if (string.IsNullOrEmpty(data)) return;
            
            BGCalcGraph graph = graphView.Graph;
            // The text is parsed into a separate graph, so the open graph is untouched until the
            // checks below pass.
            BGCalcGraph parsedGraph = BGCalcGraph.ExistingGraph();
            new BGCalcLoaderString().Load(parsedGraph, data);
            //do not paste if no units
            if (parsedGraph.UnitsCount <= 1) return;
            
            // The paste is refused when existing plus parsed units would exceed 255. For example,
            // 250 existing and 10 parsed gives 260. The return value of ShowInfo decides whether
            // to stop.
            if (BGEditorUtility.ShowInfo(graph.UnitsCount + parsedGraph.UnitsCount > 255,
                string.Format(E.Misc.dM, 255))) return;
            
            // The selection is cleared so that only the pasted nodes end up selected.
            graphView.ClearSelection();
            // unit-to-pasted unit
            List<Tuple<BGCalcUnitI, BGCalcUnitI>> createdUnits = new List<Tuple<BGCalcUnitI, BGCalcUnitI>>();

            //paste units and create connections
            graphView.Graph.Batch(() =>
            {
                // ignore START
                parsedGraph.ForEachUnit(
                    k =>
                    {
                        // Start units are excluded by the filter, so no start unit is added to the
                        // target graph.
                        createdUnits.Add(Tuple.Create(k, Copy(graph, k)));
                    }, unit => !(unit is BGCalcUnitGraphStart)); 

                //Position them close to mouse cursor
                Vector2 min = new Vector2(float.MaxValue, float.MaxValue);
                foreach (var created in createdUnits)
                {
                    BGCalcUnitI unit = created.Item2;
                    Vector2 position = unit.Position;
                    if (min.x > position.x) min.x = position.x;
                    if (min.y > position.y) min.y = position.y;
                }

                // Shifts the group so its top-left corner lands on the mouse. Example: clones at
                // (100,50) and (300,200) with the mouse at (400,400) give min (100,50) and delta
                // (300,350). They move to (400,400) and (600,550), and their spacing is kept.
                Vector2 delta = graphView.LocalMousePosition - min;
                foreach (Tuple<BGCalcUnitI, BGCalcUnitI> tuple in createdUnits)
                {
                    tuple.Item2.Position += delta;
                }

                //create connections
                foreach (Tuple<BGCalcUnitI, BGCalcUnitI> tuple in createdUnits)
                {
                    // Same rewiring rules as Serialize: ports are matched by id, defaults are
                    // copied, and a link is kept only when both of its ends were pasted.
                    BGCalcUnitI oldUnit = tuple.Item1;
                    BGCalcUnitI newUnit = tuple.Item2;

                    //restore ports
                    foreach (BGCalcPortI oldPort in oldUnit.Ports)
                    {

                        BGCalcPortI newPort = newUnit.FindPort(oldPort.Id);
                        if (newPort == null) continue;
                        //restore inner state and connection - only for defaults
                        BGCalcPortI oldConnectedPort;

                        switch (oldPort.PortType)
                        {
                            case BGCalcPortTypeEnum.Error:
                                continue;
                            case BGCalcPortTypeEnum.Output:
                                continue;
                            case BGCalcPortTypeEnum.Control:
                                oldConnectedPort = ((BGCalcControlOutputI) oldPort).ConnectedPort;
                                break;
                            case BGCalcPortTypeEnum.Value:
                                BGCalcValueInputI valueInput = (BGCalcValueInputI) oldPort;
                                oldConnectedPort = valueInput.ConnectedPort;
                                if (valueInput.HasDefaultValue) ((BGCalcValueInputI) newPort).DefaultValue = valueInput.DefaultValue;
                                break;
                            default:
                                throw new ArgumentOutOfRangeException();
                        }


                        if (oldConnectedPort != null)
                        {
                            BGCalcUnitI newConnectingUnit = FindPairUnit(createdUnits, oldConnectedPort.Unit);
                            if (newConnectingUnit != null)
                            {
                                //connect if both
                                BGCalcPortI portToConnect = null;
                                if (newConnectingUnit != null) portToConnect = newConnectingUnit.FindPort(oldConnectedPort.Id);
                                if (portToConnect != null) newPort.Connect(portToConnect, true);
                            }
                        }
                    }
                }
            },true);
            
            // Build must run before the lookup, because FindNode searches the node views for the
            // new units by reference.
            graphView.Build();
            foreach (Tuple<BGCalcUnitI, BGCalcUnitI> tuple in createdUnits)
            {
                BGCalcNodeView nodeView = graphView.FindNode(k => k.Unit == tuple.Item2);
                if (nodeView != null) graphView.AddToSelection(nodeView);
            }
        }
    }
}
