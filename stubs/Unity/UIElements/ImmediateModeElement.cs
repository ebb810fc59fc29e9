// Stand-in for Unity's API: UnityEngine.UIElements.ImmediateModeElement (its immediate repaint is never run here).
namespace UnityEngine.UIElements
{
    public abstract class ImmediateModeElement : VisualElement
    {
        protected abstract void ImmediateRepaint();
    }
}
