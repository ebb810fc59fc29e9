/*
 * An IMGUI element over the graph view that shows either a collapsed header row or the full
 * variables table. Expand and collapse buttons flip the expanded flag and call GUIUtility.ExitGUI
 * to end the current IMGUI pass. The expanded header adds a JSON menu. Export writes the graph to
 * a file. Import replaces the graph and restores a byte backup if loading fails. A header button
 * round-trips the graph through bytes and rebuilds the view. Before a variable is deleted, the
 * nodes reading it and their edges are removed from the view.
 */
using System;
using System.Collections.Generic;
using System.IO;
using JetBrains.Annotations;
using UnityEditor;
using UnityEditor.Experimental.GraphView;
using UnityEngine;
using UnityEngine.UIElements;

namespace BansheeGz.BGDatabase.Editor
{
    [PublicAPI]
    public class BGCalcGraphOverlay : IMGUIContainer
    {
        private readonly BGCalcGraph graph;
        private readonly BGCalcGraphView graphView;
        private readonly BGCalcVariablesTable variablesTable;

        private bool expanded;

        public BGCalcGraphOverlay([NotNull] BGCalcGraph graph, [NotNull] BGCalcGraphView graphView)
        {
            this.graphView = graphView;
            this.graph = graph;
            
            // The table's pre-delete hook is wired here, so node cleanup runs before the variable
            // leaves the graph.
            variablesTable = new BGCalcVariablesGraphTable(graph) {name = BGDBMesseges.Overlay, OnBeforeVarDelete = OnVarDelete};
            // IMGUIContainer invokes this handler on every IMGUI pass.
            onGUIHandler = Gui;

            variablesTable.OnHeaderDrawDelegate = OnExpandedHeaderDraw;
            // Adding a variable in the table calls this element's own MarkDirtyRepaint, which
            // redraws the overlay.
            variablesTable.MarkDirtyRepaint = MarkDirtyRepaint;
        }

        private void OnVarDelete(BGCalcVar variable)
        {
            // Nodes and edges are gathered first and then removed with a single DeleteElements
            // call.
            var nodesToRemove = new List<GraphElement>();
            //update nodes
            graphView.nodes.ForEach(node =>
            {
                // The cast assumes every node in the view is a BGCalcNodeView.
                var nodeView = (BGCalcNodeView) node;

                if (!(nodeView.Unit is BGCalcUnitVarA varUnit))
                {
                    return;
                }

                // This is a reference comparison, so only units pointing at this exact variable
                // object are removed.
                if (varUnit.GraphVar != variable)
                {
                    return;
                }

                nodesToRemove.Add(nodeView);
                // Edges are collected before DisconnectAll, while they are still listed in the
                // port's connections.
                foreach (var portView in nodeView.FindPorts(null))
                {
                    foreach (Edge connection in portView.connections)
                    {
                        nodesToRemove.Add(connection);
                    }

                    portView.DisconnectAll();
                }
            });

            graphView.DeleteElements(nodesToRemove);
        }

        private void OnExpandedHeaderDraw()
        {
            // The expanded header reuses the collapsed header's round-trip button, then adds the
            // JSON menu and the collapse button.
            OnHeaderDraw();
            if (GUILayout.Button(BGDBMesseges.Json, BGStyle.Button, GUILayout.Height(18)))
            {
                var menu = new GenericMenu();
                menu.AddItem(new GUIContent(BGDBMesseges.ExportJson), false, ExportJson);
                menu.AddItem(new GUIContent(BGDBMesseges.ImportJson), false, ImportJson);
                menu.ShowAsContext();
            }

            if (GUILayout.Button(BGDBMesseges.Expand, BGStyle.ButtonGraphCollapse, GUILayout.Width(18)))
            {
                expanded = false;
                // ExitGUI aborts the current pass because the layout changes from the table to the
                // header row.
                GUIUtility.ExitGUI();
            }
        }

        private void ExportJson()
        {
            // An ExitGUIException raised from the save-file path is swallowed here, so it does not
            // leave the menu callback.
            try
            {
                BGEditorUtility.SaveFile(BGDBMesseges.ExportJson, Application.dataPath, BGDBMesseges.GraphFileName, BGDBMesseges.JsonExtension, path =>
                    BGEditorUtility.CatchException(() =>
                    {
                        var json = graph.ToJsonString();
                        File.WriteAllText(path, json);
                    }, null, null, true));
            }
            catch (ExitGUIException)
            {
            }
        }

        private void ImportJson()
        {
            try
            {
                BGEditorUtility.OpenFile(BGDBMesseges.ImportJson, Application.dataPath, BGDBMesseges.JsonExtension, path =>
                    BGEditorUtility.CatchException(() =>
                    {
                        var json = File.ReadAllText(path);
                        // The byte snapshot is taken before Clear, so the previous graph can be
                        // restored if the JSON fails to load.
                        var backup = graph.ToBytes();
                        try
                        {
                            graph.Clear();
                            graph.FromJsonString(json);
                        }
                        catch
                        {
                            // On failure, the partially loaded state is cleared and the backup is
                            // restored. The view is rebuilt to match, and the exception is
                            // rethrown so CatchException reports it.
                            graph.Clear();
                            graph.FromBytes(new ArraySegment<byte>(backup));
                            graphView.Build();
                            throw;
                        }
                        // The view is rebuilt after a successful load, because its nodes still
                        // reflect the old graph.
                        graphView.Build();
                    }, null, null, true));
            }
            catch (ExitGUIException)
            {
            }
        }

        private void OnHeaderDraw()
        {
            if (GUILayout.Button(new GUIContent(BGDBMesseges.ExportToJson, BGDBMesseges.ExportOverlayTooltip), BGStyle.Button, GUILayout.Height(18)))
            {
                // This button serializes the graph to bytes, clears it, reloads the same bytes and
                // rebuilds and repaints the view.
                var array = graph.ToBytes();
                graph.Clear();
                graph.FromBytes(new ArraySegment<byte>(array));
                this.graphView.Build();
                this.graphView.MarkDirtyRepaint();
            }
        }

        /// <summary>
        /// Allowing focus lets the overlay receive keyboard input, for example for the table's text
        /// fields.
        /// </summary>
        public override bool canGrabFocus => true;

        private void Gui()
        {
            if (expanded)
            {
                try
                {
                    variablesTable.Gui();
                }
                catch (ExitGUIException e)
                {
                    throw e;
                }
            }
            else BGEditorUtility.Horizontal(HeaderRegion);
        }

        private void HeaderRegion()
        {
            GUILayout.Label(BGDBMesseges.Overlay, BGStyle.TableName, GUILayout.Width(120));
            OnHeaderDraw();
            if (GUILayout.Button(BGDBMesseges.Expand, BGStyle.ButtonGraphExpand, GUILayout.Width(18)))
            {
                expanded = true;
                // ExitGUI ends the pass so the next pass draws the table instead of the header
                // row.
                GUIUtility.ExitGUI();
            }

            GUILayout.FlexibleSpace();
        }
    }
}
