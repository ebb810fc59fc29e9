// Stand-in for Unity's API: UnityEngine.UIElements.UQueryBuilder, the elements of a type below a root.
using System.Collections.Generic;

namespace UnityEngine.UIElements
{
    /// <summary>
    /// Unlike Unity's builder, this stub offers no name or class filters.
    /// </summary>
    public struct UQueryBuilder<T> where T : VisualElement
    {
        private readonly VisualElement root;

        internal UQueryBuilder(VisualElement root)
        {
            this.root = root;
        }

        public List<T> ToList()
        {
            var result = new List<T>();
            Collect(root, result);
            return result;
        }

        private static void Collect(VisualElement element, List<T> result)
        {
            if (element is T match) result.Add(match);
            for (var i = 0; i < element.childCount; i++) Collect(element[i], result);
        }
    }
}
