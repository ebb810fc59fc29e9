// Stand-in for Unity's API: UnityEditor.Experimental.GraphView.SearchWindow; Open keeps the provider and its entries until the host chooses one.
using System.Collections.Generic;

namespace UnityEditor.Experimental.GraphView
{
    public static class SearchWindow
    {
        internal static ISearchWindowProvider Provider { get; private set; }
        internal static SearchWindowContext Context { get; private set; }
        internal static List<SearchTreeEntry> Entries { get; private set; }

        public static void Open(SearchWindowContext context, ISearchWindowProvider provider)
        {
            Provider = provider;
            Context = context;
            Entries = provider.CreateSearchTree(context);
        }

        internal static void Close()
        {
            Provider = null;
            Entries = null;
        }
    }
}
