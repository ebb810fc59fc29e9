/*
 * Node view for units that read meta, field or entity data from a selectable source, such as
 * get-meta, get-field and get-entity units. When the unit raises OnSourceChange, Refresh removes
 * the locator input ports and adds back the one that matches the current source. It appends that
 * port through AddPorts, whereas the row-based view inserts it at a fixed index. Release
 * unsubscribes and must run when the view is discarded.
 */
using System;
using System.Collections.Generic;
using BansheeGz.BGDatabase;

namespace BansheeGz.BGDatabase.Editor
{
    public class BGCalcNodeViewSourceBased : BGCalcNodeView
    {
        private BGCalcUnitWithSource Literal => (BGCalcUnitWithSource) Unit;

        public BGCalcNodeViewSourceBased(BGCalcGraphView graph, BGCalcUnitWithSource unit) : base(graph, unit)
        {
            unit.OnSourceChange += Refresh;
        }

        private void Refresh()
        {
            //clear
            var ports = FindPorts(port => port.Port.Id == BGCalcUnitDbRowBased.EntityInputId ||
                                          port.Port.Id == BGCalcUnitDbRowBased.IndexInputId ||
                                          port.Port.Id == BGCalcUnitDbRowBased.IdInputId ||
                                          port.Port.Id == BGCalcUnitDbRowBased.NameInputId
            );
            foreach (var port in ports) port.DisconnectThePort();
            Graph.DeleteElements(ports);

            switch (Literal.Source)
            {
                case BGCalcUnitSourceEnum.Entity:
                    // The Entity source maps to the unit's DbObjectInput; the other sources map to
                    // the inputs with the matching name.
                    AddPorts<BGCalcValueInputI>(true, new List<BGCalcValueInputI> { Literal.DbObjectInput });
                    break;
                case BGCalcUnitSourceEnum.Index:
                    AddPorts<BGCalcValueInputI>(true, new List<BGCalcValueInputI> { Literal.IndexInput });
                    break;
                case BGCalcUnitSourceEnum.Id:
                    AddPorts<BGCalcValueInputI>(true, new List<BGCalcValueInputI> { Literal.IdInput });
                    break;
                case BGCalcUnitSourceEnum.Name:
                    AddPorts<BGCalcValueInputI>(true, new List<BGCalcValueInputI> { Literal.NameInput });
                    break;
                default:
                    // A source value outside the four handled kinds throws instead of leaving the
                    // node without a locator port.
                    throw new ArgumentOutOfRangeException();
            }

            MarkDirtyRepaint();
        }

        public override void Release()
        {
            Literal.OnSourceChange -= Refresh;
        }

    }
}
