using System;
using UnityEngine;

namespace BansheeGz.BGDatabase
{
    /// <summary>Binding of the result of a calc graph</summary>
    [Serializable]
    public class BGDBGraph : BGDBA
    {
        /// <summary>The graph, saved (base64)</summary>
        public string GraphContent;

        [SerializeField] private int typeCode = BGCalcTypeCodeRegistry.String.TypeCode;

        [NonSerialized] private BGCalcGraph graph;
        [NonSerialized] private string graphLoadedFrom;
        [NonSerialized] private GameObject context;

        /// <summary>Code of the graph result type (BGCalcTypeCodeRegistry)</summary>
        public int TypeCode
        {
            get { return typeCode; }
            set { typeCode = value; }
        }

        /// <summary>Type of the graph result</summary>
        public Type TargetType
        {
            get { return BGCalcTypeCodeRegistry.Get(typeCode)?.Type; }
        }

        /// <summary>The saved graph (null if there is none)</summary>
        public BGCalcGraph Graph
        {
            get
            {
                if (string.IsNullOrEmpty(GraphContent)) return null;
                if (graph != null && graphLoadedFrom != GraphContent && GraphContent == Convert.ToBase64String(graph.ToBytes())) graphLoadedFrom = GraphContent;
                if (graph == null || graphLoadedFrom != GraphContent)
                {
                    graph = BGCalcGraph.ExistingGraph();
                    graph.FromBytes(new ArraySegment<byte>(Convert.FromBase64String(GraphContent)));
                    graphLoadedFrom = GraphContent;
                }
                return graph;
            }
        }

        public override object ValueToBind
        {
            get
            {
                var flowContext = BGCalcFlowContext.Get();
                try
                {
                    flowContext.CurrentGameObject = context != null ? context : TargetGameObject;
                    flowContext.GraphType = BGCalcGraphTypeEnum.Binder;
                    return Graph.Execute(flowContext);
                }
                finally
                {
                    BGCalcFlowContext.Return(flowContext);
                }
            }
        }

        protected override string SourceError
        {
            get { return Graph == null ? "Graph is not set" : null; }
        }

        /// <summary>The graph; a new one, with a result of the binder's type, if there is none</summary>
        public BGCalcGraph EnsureGraph()
        {
            var existing = Graph;
            if (existing != null) return existing;
            graph = BGCalcGraph.NewGraph(BGCalcTypeCodeRegistry.Get(typeCode));
            GraphContent = Convert.ToBase64String(graph.ToBytes());
            graphLoadedFrom = GraphContent;
            return graph;
        }

        /// <summary>Saves the graph; the loaded graph is kept if the content is its own</summary>
        internal void SetGraphContent(byte[] content)
        {
            GraphContent = content == null ? null : Convert.ToBase64String(content);
            if (graph != null && content != null && GraphContent == Convert.ToBase64String(graph.ToBytes())) graphLoadedFrom = GraphContent;
        }

        /// <summary>The GameObject the graph runs for</summary>
        public void SetContext(GameObject gameObject)
        {
            context = gameObject;
        }
    }
}
