// Stand-in for Unity's API: UnityEditor.Experimental.GraphView.SearchWindowContext, where the search window was opened.
using UnityEngine;

namespace UnityEditor.Experimental.GraphView
{
    public struct SearchWindowContext
    {
        public SearchWindowContext(Vector2 screenMousePosition)
        {
            this.screenMousePosition = screenMousePosition;
        }

        public Vector2 screenMousePosition { get; }
    }
}
