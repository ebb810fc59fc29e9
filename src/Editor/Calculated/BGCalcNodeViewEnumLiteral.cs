/*
 * Node view for an enum-literal unit that, on each OnEnumTypeChange, removes the value field and
 * the output port, then re-adds both from the unit's current value variable and result port.
 */
using UnityEditor.Experimental.GraphView;
using BansheeGz.BGDatabase;
using BansheeGz.BGDatabase.Editor;

namespace BansheeGz.BGDatabase.Editor
{
	public class BGCalcNodeViewEnumLiteral : BGCalcNodeView
	{

		protected override string Title => Unit.Title;

		public BGCalcUnitEnumLiteral UnitLiteral => (BGCalcUnitEnumLiteral) Unit;

		public BGCalcNodeViewEnumLiteral(BGCalcGraphView graph, BGCalcUnitEnumLiteral unit) : base(graph, unit)
		{
			//update program
			unit.OnEnumTypeChange += Refresh;
		}

		private void Refresh()
		{
			RemovePublicVar(BGCalcUnitEnumLiteral.ValueVarId);

			var oldPort = FindPort(p => p.Port is BGCalcValueOutputI);
			if (oldPort != null)
			{
				oldPort.DisconnectThePort();
				Graph.DeleteElements(new[] {oldPort});
			}

			var variable = UnitLiteral.GetVar(BGCalcUnitEnumLiteral.ValueVarId);
			var port = UnitLiteral.ResultPort;
			// If either the variable or the result port is null, the node ends up with neither a
			// value field nor an output port.
			if (variable != null && port != null)
			{
				AddPublicVar(UnitLiteral.GetPublicVarLabel(BGCalcUnitEnumLiteral.ValueVarId), variable);
				AddOutputPort(port);
			}
		}
	}
}
