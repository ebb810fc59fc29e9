// Stand-in for Unity's API: UnityEditor.Experimental.GraphView.GraphElement, an element of a graph view with a position.
using UnityEngine;
using UnityEngine.UIElements;

namespace UnityEditor.Experimental.GraphView
{
    public abstract class GraphElement : VisualElement
    {
        public Capabilities capabilities { get; set; } = Capabilities.Deletable;

        /// <summary>
        /// The rect is readable through GetPosition at once; Unity sets style and lays out later.
        /// </summary>
        public virtual void SetPosition(Rect newPos)
        {
            layout = newPos;
        }

        public virtual Rect GetPosition()
        {
            return layout;
        }
    }
}
