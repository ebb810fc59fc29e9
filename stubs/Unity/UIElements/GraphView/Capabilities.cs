// Stand-in for Unity's API: UnityEditor.Experimental.GraphView.Capabilities, what the user may do with a graph element.
using System;

namespace UnityEditor.Experimental.GraphView
{
    [Flags]
    public enum Capabilities
    {
        Deletable = 1
    }
}
