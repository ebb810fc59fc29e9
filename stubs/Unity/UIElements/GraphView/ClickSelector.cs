// Stand-in for Unity's API: UnityEditor.Experimental.GraphView.ClickSelector (inert: the host moves and selects through UnityStandIn.Elements).
using UnityEngine.UIElements;

namespace UnityEditor.Experimental.GraphView
{
    public class ClickSelector : Manipulator
    {
    }
}
