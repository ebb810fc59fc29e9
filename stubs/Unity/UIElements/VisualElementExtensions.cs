// Stand-in for Unity's API: UnityEngine.UIElements.VisualElementExtensions (coordinates, manipulators, stretching).
namespace UnityEngine.UIElements
{
    public static class VisualElementExtensions
    {
        public static Vector2 LocalToWorld(this VisualElement element, Vector2 point)
        {
            var transform = element.transform;
            var inParent = element.layout.position + (Vector2) transform.position + new Vector2(point.x * transform.scale.x, point.y * transform.scale.y);
            return element.parent == null ? inParent : element.parent.LocalToWorld(inParent);
        }

        public static Vector2 WorldToLocal(this VisualElement element, Vector2 point)
        {
            var transform = element.transform;
            var inParent = element.parent == null ? point : element.parent.WorldToLocal(point);
            var offset = inParent - element.layout.position - (Vector2) transform.position;
            return new Vector2(offset.x / transform.scale.x, offset.y / transform.scale.y);
        }

        public static Vector2 ChangeCoordinatesTo(this VisualElement source, VisualElement destination, Vector2 point)
        {
            var world = source.LocalToWorld(point);
            return destination == null ? world : destination.WorldToLocal(world);
        }

        /// <summary>
        /// Does nothing here; Unity sets the manipulator's target to the element, which registers
        /// its event callbacks.
        /// </summary>
        public static void AddManipulator(this VisualElement element, Manipulator manipulator)
        {
        }

        /// <summary>
        /// Does nothing here; Unity sets absolute position and zero left, top, right and bottom so
        /// the element fills its parent.
        /// </summary>
        public static void StretchToParentSize(this VisualElement element)
        {
        }
    }
}
