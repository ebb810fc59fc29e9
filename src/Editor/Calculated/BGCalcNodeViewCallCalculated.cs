/*
 * Node view for a call-calculated unit that rebuilds its data ports whenever the unit raises
 * OnCellChange. It disconnects and deletes every data input and output port view, then re-adds
 * ports from the unit's current InValues and OutValues.
 */
using UnityEditor.Experimental.GraphView;
using UnityEngine.UIElements;
using BansheeGz.BGDatabase;
using BansheeGz.BGDatabase.Editor;

namespace BansheeGz.BGDatabase.Editor
{
	public class BGCalcNodeViewCallCalculated : BGCalcNodeView
	{

		protected override string Title => Unit.Title;

		public BGCalcUnitCallCalculated UnitCall => (BGCalcUnitCallCalculated) Unit;

		public BGCalcNodeViewCallCalculated(BGCalcGraphView graph, BGCalcUnitCallCalculated unit) : base(graph, unit)
		{
			//update program
			unit.OnCellChange += Refresh;
		}

		private void Refresh()
		{
			//Remove LocalVars-connected
			var ports = FindPorts(p => p.Port is BGCalcValueInputI || p.Port is BGCalcValueOutputI);//who knows what is there
			if (ports.Count > 0)
			{
				foreach (var port in ports) port.DisconnectThePort();

				Graph.DeleteElements(ports);
			}
		
			//regenerate
			AddPorts(true, UnitCall.InValues);
			// Control ports are kept, so the regenerated data ports are appended after them in
			// each container.
			AddPorts(false, UnitCall.OutValues);
		}
	}
}
