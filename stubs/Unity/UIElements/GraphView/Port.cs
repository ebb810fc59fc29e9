// Stand-in for Unity's API: UnityEditor.Experimental.GraphView.Port, a node's connection point keeping its edges.
using System;
using System.Collections.Generic;

namespace UnityEditor.Experimental.GraphView
{
    public class Port : GraphElement
    {
        private readonly List<Edge> edges = new List<Edge>();
        protected EdgeConnector m_EdgeConnector;

        /// <summary>
        /// Orientation and type are dropped here, while Unity's Port keeps them as its orientation
        /// and portType.
        /// </summary>
        protected Port(Orientation portOrientation, Direction portDirection, Capacity portCapacity, Type type)
        {
            direction = portDirection;
            capacity = portCapacity;
        }

        public string portName { get; set; }
        public Direction direction { get; }
        public Capacity capacity { get; }
        public bool connected => edges.Count > 0;
        public IEnumerable<Edge> connections => edges;
        internal EdgeConnector edgeConnector => m_EdgeConnector;

        public virtual void Connect(Edge edge)
        {
            if (!edges.Contains(edge)) edges.Add(edge);
        }

        public virtual void Disconnect(Edge edge)
        {
            edges.Remove(edge);
        }

        public virtual void DisconnectAll()
        {
            edges.Clear();
        }

        public T ConnectTo<T>(Port other) where T : Edge, new()
        {
            var edge = new T();
            edge.output = direction == Direction.Output ? this : other;
            edge.input = direction == Direction.Output ? other : this;
            edge.output.Connect(edge);
            edge.input.Connect(edge);
            return edge;
        }
    }
}
