/*
 * Node view for the graph's start unit, with the fixed title "[Start]" and the Deletable
 * capability cleared, so users cannot delete it in the graph view.
 */
using BansheeGz.BGDatabase;
using UnityEditor;
using UnityEditor.Experimental.GraphView;
using UnityEngine;
using UnityEngine.UIElements;

namespace BansheeGz.BGDatabase.Editor
{
    public class BGCalcNodeViewStart : BGCalcNodeView
    {
        protected override string Title => "[Start]";
        
        public BGCalcNodeViewStart(BGCalcGraphView graph, BGCalcUnitGraphStart unit) : base(graph, unit)
        {
            capabilities &= ~Capabilities.Deletable;
        }
    }
}
