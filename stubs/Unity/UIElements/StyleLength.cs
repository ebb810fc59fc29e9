// Stand-in for Unity's API: UnityEngine.UIElements.StyleLength, a style property holding a length.
namespace UnityEngine.UIElements
{
    public struct StyleLength
    {
        public Length value;

        public StyleLength(float value)
        {
            this.value = new Length(value);
        }

        public static implicit operator StyleLength(float value)
        {
            return new StyleLength(value);
        }
    }
}
