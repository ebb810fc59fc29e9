// Stand-in for Unity's API: UnityEngine.UIElements.Label.
namespace UnityEngine.UIElements
{
    public class Label : TextElement
    {
        public Label(string text)
        {
            this.text = text;
        }
    }
}
