/*
 * Draws a literal unit as a node titled with the unit's own title, with no behaviour beyond the
 * base node view.
 */
using BansheeGz.BGDatabase;
using UnityEditor;
using UnityEditor.Experimental.GraphView;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UIElements;

namespace BansheeGz.BGDatabase.Editor
{
    public class BGCalcNodeViewLiteral : BGCalcNodeView
    {
        private readonly VisualElement m_Control;
        protected override string Title => Unit.Title;

        public BGCalcNodeViewLiteral(BGCalcGraphView graph, BGCalcUnitLiteral unit) : base(graph, unit)
        {
        }
    }
}
