// Stand-in for Unity's API: UnityEngine.Gradient, a colour gradient value (no keys kept).
namespace UnityEngine
{
    public class Gradient
    {
    }
}
