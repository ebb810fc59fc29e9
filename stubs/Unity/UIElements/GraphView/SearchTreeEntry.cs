// Stand-in for Unity's API: UnityEditor.Experimental.GraphView.SearchTreeEntry, one choosable line of a search window.
using UnityEngine;

namespace UnityEditor.Experimental.GraphView
{
    public class SearchTreeEntry
    {
        public GUIContent content;
        public int level;
        public object userData;

        public SearchTreeEntry(GUIContent content)
        {
            this.content = content;
        }
    }
}
