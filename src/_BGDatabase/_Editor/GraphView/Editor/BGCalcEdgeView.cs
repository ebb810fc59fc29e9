/*
 * Edge view type that adds no behaviour to the GraphView Edge base class.
 */
using BansheeGz.BGDatabase;
using UnityEditor.Experimental.GraphView;

namespace BansheeGz.BGDatabase.Editor
{
    public class BGCalcEdgeView : Edge
    {
    }

    
}
