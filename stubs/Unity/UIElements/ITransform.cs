// Stand-in for Unity's API: UnityEngine.UIElements.ITransform, an element's translation and scale.
namespace UnityEngine.UIElements
{
    public interface ITransform
    {
        Vector3 position { get; set; }
        Vector3 scale { get; set; }
        Matrix4x4 matrix { get; }
    }

    internal class ElementTransform : ITransform
    {
        public Vector3 position { get; set; }
        public Vector3 scale { get; set; } = Vector3.one;
        public Matrix4x4 matrix => Matrix4x4.TRS(position, Quaternion.identity, scale);
    }
}
