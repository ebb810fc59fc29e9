// Stand-in for Unity's API: UnityEditor.Experimental.GraphView port enums.
namespace UnityEditor.Experimental.GraphView
{
    public enum Orientation
    {
        Horizontal
    }

    public enum Direction
    {
        Input,
        Output
    }

    public enum Capacity
    {
        Single,
        Multi
    }
}
