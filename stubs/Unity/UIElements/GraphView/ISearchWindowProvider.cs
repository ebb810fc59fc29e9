// Stand-in for Unity's API: UnityEditor.Experimental.GraphView.ISearchWindowProvider, the entries of a search window and their action.
using System.Collections.Generic;

namespace UnityEditor.Experimental.GraphView
{
    public interface ISearchWindowProvider
    {
        List<SearchTreeEntry> CreateSearchTree(SearchWindowContext context);
        bool OnSelectEntry(SearchTreeEntry searchTreeEntry, SearchWindowContext context);
    }
}
