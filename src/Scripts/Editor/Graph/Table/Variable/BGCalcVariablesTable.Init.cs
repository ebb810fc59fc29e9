/*
 * Builds a calc graph's variables table, reading its rows from the graph at each provider call.
 */
namespace BansheeGz.BGDatabase.Editor
{
    public partial class BGCalcVariablesTable
    {
        public BGCalcVariablesTable(BGCalcGraph graph) : base(null, () => graph.GetVars(true).Variables)
        {
            this.graph = graph;
            nameColumnWidth = 100;
            AddColumns();
        }
    }
}
