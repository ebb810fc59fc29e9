// Stand-in for Unity's API: UnityEngine.AnimationCurve, a curve value (no keys kept).
namespace UnityEngine
{
    public class AnimationCurve
    {
    }
}
