// Stand-in for Unity's API: UnityEngine.UIElements.UQueryExtensions, finding elements below a root.
namespace UnityEngine.UIElements
{
    public static class UQueryExtensions
    {
        /// <summary>
        /// Unity's Q also filters by class and type; this one by name only.
        /// </summary>
        public static VisualElement Q(this VisualElement root, string name)
        {
            if (root.name == name) return root;
            for (var i = 0; i < root.childCount; i++)
            {
                var found = root[i].Q(name);
                if (found != null) return found;
            }
            return null;
        }

        public static UQueryBuilder<T> Query<T>(this VisualElement root) where T : VisualElement
        {
            return new UQueryBuilder<T>(root);
        }
    }
}
