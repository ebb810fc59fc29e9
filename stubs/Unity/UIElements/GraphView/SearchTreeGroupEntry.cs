// Stand-in for Unity's API: UnityEditor.Experimental.GraphView.SearchTreeGroupEntry, a folder line of a search window.
using UnityEngine;

namespace UnityEditor.Experimental.GraphView
{
    public class SearchTreeGroupEntry : SearchTreeEntry
    {
        public SearchTreeGroupEntry(GUIContent content, int level = 0) : base(content)
        {
            this.level = level;
        }
    }
}
