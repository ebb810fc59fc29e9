// Stand-in for Unity's API: UnityEditor.Experimental.GraphView.Node, a titled node with input and output containers.
using UnityEngine.UIElements;

namespace UnityEditor.Experimental.GraphView
{
    public class Node : GraphElement
    {
        public string title { get; set; }
        public VisualElement inputContainer { get; } = new VisualElement { name = "input" };
        public VisualElement outputContainer { get; } = new VisualElement { name = "output" };

        public Node()
        {
            Add(inputContainer);
            Add(outputContainer);
        }

        public void UseDefaultStyling()
        {
        }
    }
}
