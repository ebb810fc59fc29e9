// Stand-in for Unity's API: UnityEngine.UIElements.StyleColor, a style property holding a colour.
namespace UnityEngine.UIElements
{
    public struct StyleColor
    {
        public Color value;

        public StyleColor(Color value)
        {
            this.value = value;
        }
    }
}
