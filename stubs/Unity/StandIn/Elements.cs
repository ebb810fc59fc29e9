// Stand-in for Unity's API (host surface): lists a UIElements tree and fires its callbacks as a user would (clicks, field values, search-window entries, graph edits).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEditor.Experimental.GraphView;
using UnityEngine;
using UnityEngine.UIElements;

namespace UnityStandIn
{
    /// <summary>
    /// Prints a UIElements tree and acts on it as a user would. Flatten walks the tree depth first,
    /// so the numbers Describe prints match the numbers Find takes for as long as the tree is
    /// unchanged. Connect refuses ports the view does not list as compatible, passes the new edge
    /// through the view's change callback, then gives each kept edge to the connector's listener or
    /// adds and connects it directly. Delete skips elements without the Deletable flag and adds
    /// each edge of a node only once. ChooseSearchEntry throws when no search window is open or
    /// when the entry is a group.
    /// </summary>
    public static class Elements
    {
        public static string Describe(VisualElement root)
        {
            var text = new StringBuilder();
            var all = Flatten(root);
            for (var i = 0; i < all.Count; i++)
            {
                text.Append(i).Append(": ").Append(' ', all[i].Depth * 2).AppendLine(DescribeOne(all[i].Element));
            }
            return text.ToString();
        }

        public static VisualElement Find(VisualElement root, int number)
        {
            return Flatten(root)[number].Element;
        }

        public static void Click(VisualElement element)
        {
            ((Button) element).clickable?.Click();
        }

        public static void Set(VisualElement field, string value)
        {
            ((IValueField) field).SetValueText(value);
        }

        public static void RequestNode(GraphView view, Vector2 screenPosition)
        {
            view.nodeCreationRequest?.Invoke(new NodeCreationContext { screenMousePosition = screenPosition });
        }

        public static string DescribeSearch()
        {
            var text = new StringBuilder();
            var entries = SearchWindow.Entries ?? new List<SearchTreeEntry>();
            for (var i = 0; i < entries.Count; i++)
            {
                var entry = entries[i];
                text.Append(i).Append(": ").Append(' ', entry.level * 2).Append(entry.content.text).AppendLine(entry is SearchTreeGroupEntry ? "/" : "");
            }
            return text.ToString();
        }

        public static void ChooseSearchEntry(int index)
        {
            if (SearchWindow.Entries == null) throw new InvalidOperationException("No search window is open");
            var entry = SearchWindow.Entries[index];
            if (entry is SearchTreeGroupEntry) throw new ArgumentException("Search entry " + index + " is a group");
            if (SearchWindow.Provider.OnSelectEntry(entry, SearchWindow.Context)) SearchWindow.Close();
        }

        public static bool Connect(GraphView view, Port output, Port input)
        {
            if (!view.GetCompatiblePorts(output, new NodeAdapter()).Contains(input)) return false;
            var connector = output.edgeConnector ?? input.edgeConnector;
            var edge = connector == null ? new Edge() : connector.CreateEdge();
            edge.output = output;
            edge.input = input;
            var change = view.RaiseChanged(new GraphViewChange { edgesToCreate = new List<Edge> { edge } });
            foreach (var created in change.edgesToCreate ?? new List<Edge>())
            {
                if (connector?.Listener != null)
                {
                    connector.Listener.OnDrop(view, created);
                    continue;
                }
                view.AddElement(created);
                created.input.Connect(created);
                created.output.Connect(created);
            }
            return true;
        }

        public static void DropOutside(Port port, Vector2 screenPosition)
        {
            var edge = port.edgeConnector.CreateEdge();
            if (port.direction == Direction.Output) edge.output = port;
            else edge.input = port;
            port.edgeConnector.Listener.OnDropOutsidePort(edge, screenPosition);
        }

        public static void Delete(GraphView view, params GraphElement[] elements)
        {
            var toRemove = new List<GraphElement>();
            foreach (var element in elements)
            {
                if ((element.capabilities & Capabilities.Deletable) == 0) continue;
                AddOnce(toRemove, element);
                if (!(element is Node node)) continue;
                foreach (var port in node.Query<Port>().ToList())
                foreach (var edge in port.connections) AddOnce(toRemove, edge);
            }
            view.DeleteElements(toRemove);
        }

        public static void Move(GraphView view, GraphElement element, Vector2 position)
        {
            element.SetPosition(new Rect(position, element.GetPosition().size));
            view.RaiseChanged(new GraphViewChange { movedElements = new List<GraphElement> { element } });
        }

        public static void Copy(GraphView view, params GraphElement[] elements)
        {
            view.ClearSelection();
            foreach (var element in elements) view.AddToSelection(element);
            UnityEditor.EditorGUIUtility.systemCopyBuffer = view.serializeGraphElements?.Invoke(elements);
        }

        public static void Paste(GraphView view)
        {
            view.unserializeAndPaste?.Invoke("Paste", UnityEditor.EditorGUIUtility.systemCopyBuffer);
        }

        private static void AddOnce(List<GraphElement> list, GraphElement element)
        {
            if (!list.Contains(element)) list.Add(element);
        }

        private static List<(VisualElement Element, int Depth)> Flatten(VisualElement root)
        {
            var result = new List<(VisualElement Element, int Depth)>();
            Flatten(root, 0, result);
            return result;
        }

        private static void Flatten(VisualElement element, int depth, List<(VisualElement Element, int Depth)> result)
        {
            result.Add((element, depth));
            for (var i = 0; i < element.childCount; i++) Flatten(element[i], depth + 1, result);
        }

        private static string DescribeOne(VisualElement element)
        {
            var text = new StringBuilder(element.GetType().Name);
            if (!string.IsNullOrEmpty(element.name)) text.Append(" #").Append(element.name);
            switch (element)
            {
                case TextElement textElement:
                    text.Append(" \"").Append(textElement.text).Append('"');
                    break;
                case Node node:
                    text.Append(" \"").Append(node.title).Append("\" at ").Append(node.GetPosition().position);
                    break;
                case Port port:
                    text.Append(" \"").Append(port.portName).Append("\" ").Append(port.direction).Append(", edges: ").Append(port.connections.Count());
                    break;
                case Edge edge:
                    text.Append(' ').Append(PortName(edge.output)).Append(" -> ").Append(PortName(edge.input));
                    break;
                case IValueField field:
                    text.Append(" = ").Append(field.ValueText);
                    break;
            }
            if (element.style.display == DisplayStyle.None) text.Append(" [hidden]");
            if (element is GraphElement graphElement && IsSelected(graphElement)) text.Append(" [selected]");
            return text.ToString();
        }

        private static string PortName(Port port)
        {
            if (port == null) return "(none)";
            var owner = port.parent;
            while (owner != null && !(owner is Node)) owner = owner.parent;
            return "\"" + (owner as Node)?.title + "." + port.portName + "\"";
        }

        private static bool IsSelected(GraphElement element)
        {
            var owner = element.parent;
            while (owner != null && !(owner is GraphView)) owner = owner.parent;
            return owner != null && ((GraphView) owner).selection.Contains(element);
        }
    }
}
