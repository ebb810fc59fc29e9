/*
 * Node view for units whose number of input value ports can change. It listens to OnCountChange
 * and keeps the number of numbered input ports equal to Unit.Count, adding ports at the end or
 * removing them from the end. Release unsubscribes from the event.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using BansheeGz.BGDatabase;

namespace BansheeGz.BGDatabase.Editor
{
    public class BGCalcNodeViewWithInPortsCount : BGCalcNodeView
    {
        protected override string Title => Unit.Title;

        private new BGCalcUnitWithInPortsCount Unit => (BGCalcUnitWithInPortsCount) base.Unit;

        protected override bool IsDelayed(BGCalcVarLite variable) => variable.Id == 1;

        public BGCalcNodeViewWithInPortsCount(BGCalcGraphView graph, BGCalcUnitWithInPortsCount unit) : base(graph, unit)
        {
            unit.OnCountChange += CountChange;
        }

        public override void Release() => Unit.OnCountChange -= CountChange;

        private void CountChange()
        {
            int portsCount = Unit.Count;
            // Only InValue ports whose Id parses as an invariant-culture integer are counted, so
            // fixed, non-numeric inputs are never added or removed here.
            var ports = FindPorts(port =>
                                  port.Port.PortType == BGCalcPortTypeEnum.InValue &&
                                  int.TryParse(port.Port.Id, NumberStyles.Integer, CultureInfo.InvariantCulture,
                                      out var _)
            ).ToList();

            int oldCount = ports.Count;

            if (portsCount != oldCount)
            {
                if (portsCount > oldCount)
                {
                    // Growing from 2 to 4 appends views for GetInput(2) and GetInput(3) after the
                    // existing inputs.
                    for (int i = oldCount; i < portsCount; i++)
                    {
                        inputContainer.Add(new BGCalcPortView(this, Unit.GetInput(i)));
                    }
                }
                else
                {
                    // Shrinking from 4 to 2 removes ports[3] and then ports[2], by position in the
                    // found list. Each port is disconnected first so that its edges and model
                    // links are cleared.
                    for (int i = oldCount - 1; i >= portsCount; i--)
                    {
                        var port = ports[i];
                        port.DisconnectThePort();
                        inputContainer.Remove(port);
                    }
                }
            }

            MarkDirtyRepaint();
        }
    }
}
