// Stand-in for Unity's API: UnityEngine.Transform, the component every GameObject has (no hierarchy is kept).
namespace UnityEngine
{
    public class Transform : Component
    {
    }
}
