// Stand-in for Unity's API: UnityEngine.UIElements.Length, a style length in pixels.
namespace UnityEngine.UIElements
{
    public struct Length
    {
        public float value;

        public Length(float value)
        {
            this.value = value;
        }
    }
}
