/*
 * Holds what a graph view needs: the result type code, the context type, and the graph, which is
 * given either directly or through a provider that is called on each Graph read when no graph was
 * given.
 */
using System;
using BansheeGz.BGDatabase;
using BansheeGz.BGDatabase.Editor;

namespace BansheeGz.BGDatabase.Editor
{
	/// <summary>
	/// reads and writes data from/to UI graph to model graph
	/// </summary>
	public class BGCalcGraphViewContext
	{

		private readonly BGCalcGraph graph;
		public readonly BGCalcTypeCode ResultCode;
		public readonly BGCalcGraphTypeEnum ContextType;
		private readonly Func<BGCalcGraph> graphProvider;
		/// <summary>
		/// With the provider constructor, graph stays null, so every read invokes graphProvider
		/// again.
		/// </summary>
		public BGCalcGraph Graph => graph ?? graphProvider.Invoke();

		public BGCalcGraphViewContext(BGCalcGraph graph, BGCalcTypeCode resultCode, BGCalcGraphTypeEnum contextType = BGCalcGraphTypeEnum.Normal)
		{
			this.graph = graph;
			ResultCode = resultCode;
			ContextType = contextType;

		}

		public BGCalcGraphViewContext(Func<BGCalcGraph> graphProvider, BGCalcTypeCode resultCode, BGCalcGraphTypeEnum contextType)
		{
			this.graphProvider = graphProvider;
			ResultCode = resultCode;
			ContextType = contextType;
		}

	}
}
