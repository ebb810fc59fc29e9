// Stand-in for Unity's API: UnityEditor.Experimental.GraphView.SelectionDragger (inert: the host moves and selects through UnityStandIn.Elements).
using UnityEngine.UIElements;

namespace UnityEditor.Experimental.GraphView
{
    public class SelectionDragger : Manipulator
    {
    }
}
