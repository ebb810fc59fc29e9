// Stand-in for Unity's API: UnityEditor.Experimental.GraphView.NodeAdapter (passed to GetCompatiblePorts, holds nothing here).
namespace UnityEditor.Experimental.GraphView
{
    public class NodeAdapter
    {
    }
}
