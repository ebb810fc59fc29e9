// Stand-in for Unity's API: UnityEngine.UIElements.Button; the host clicks it through UnityStandIn.Elements.Click.
namespace UnityEngine.UIElements
{
    public class Button : TextElement
    {
        public Clickable clickable { get; set; }
    }
}
