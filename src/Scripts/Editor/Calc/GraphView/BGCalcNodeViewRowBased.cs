/*
 * Node view for database get and set units that swaps the single row-locator input port whenever
 * the unit's source kind changes. The constructor subscribes Refresh to OnSourceChange, and
 * Release must be called to unsubscribe, or the unit keeps refreshing a node that is no longer
 * shown.
 */
using System;
using BansheeGz.BGDatabase;

namespace BansheeGz.BGDatabase.Editor
{
    public class BGCalcNodeViewRowBased : BGCalcNodeView
    {
        /// <summary>
        /// Position in the inputs where the row-locator port is re-inserted, for example 1 for a
        /// get unit and 2 for a set unit.
        /// </summary>
        private readonly int m_SourcePortIndex;

        private BGCalcUnitDbRowBasedA Literal => (BGCalcUnitDbRowBasedA) Unit;

        public BGCalcNodeViewRowBased(BGCalcGraphView graph, BGCalcUnitDbRowBasedA unit, int sourcePortIndex) : base(graph, unit)
        {
            m_SourcePortIndex = sourcePortIndex;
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
            // Ports are disconnected before they are deleted, so their edges, and any single-port
            // model links, go away with them rather than dangling.
            foreach (var port in ports) port.DisconnectThePort();
            Graph.DeleteElements(ports);

            // Exactly one locator port is re-added, matching Literal.Source, so switching from
            // Index to Name leaves only NameInput at m_SourcePortIndex.
            switch (Literal.Source)
            {
                case BGCalcUnitSourceEnum.Entity:
                    AddInputPort(Literal.EntityInput, m_SourcePortIndex);
                    break;
                case BGCalcUnitSourceEnum.Index:
                    AddInputPort(Literal.IndexInput, m_SourcePortIndex);
                    break;
                case BGCalcUnitSourceEnum.Id:
                    AddInputPort(Literal.IdInput, m_SourcePortIndex);
                    break;
                case BGCalcUnitSourceEnum.Name:
                    AddInputPort(Literal.NameInput, m_SourcePortIndex);
                    break;
                default:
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
