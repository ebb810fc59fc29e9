// Stand-in for Unity's API: UnityEngine.UIElements.TextElement, an element showing a text.
namespace UnityEngine.UIElements
{
    public class TextElement : VisualElement
    {
        public string text { get; set; }
    }
}
