/*
 * Builds the graph's variables table and routes its add action to OnAddVar.
 */
namespace BansheeGz.BGDatabase.Editor
{
    public partial class BGCalcVariablesGraphTable
    {
        public BGCalcVariablesGraphTable(BGCalcGraph graph) : base(graph)
        {
            OnAdd = OnAddVar;
        }
    }
}
