// Stand-in for Unity's API: UnityEngine.UIElements.Manipulator, a mouse handler attached to an element (inert here).
namespace UnityEngine.UIElements
{
    public abstract class Manipulator
    {
    }
}
