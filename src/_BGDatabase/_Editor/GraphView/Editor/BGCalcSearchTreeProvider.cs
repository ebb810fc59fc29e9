/*
 * Feeds the GraphView search window with node choices. CreateSearchTree merges the attribute-based
 * built-in unit definitions with those from every custom provider implementation, applies the
 * optional Filter and sorts by path. Each slash-separated path becomes nested group entries
 * followed by a leaf entry that carries its definition as userData. Selecting a leaf calls the
 * OnSelect callback, which the owner must assign after creating the instance through Get.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BansheeGz.BGDatabase;
using UnityEditor.Experimental.GraphView;
using UnityEngine;

// ReSharper disable once CheckNamespace
namespace BansheeGz.BGDatabase.Editor
{
    public class BGCalcSearchTreeProvider : ScriptableObject, ISearchWindowProvider
    {

        public Func<SearchTreeEntry, SearchWindowContext, bool> OnSelect;
        public Func<BGCalcUnitDefinition, bool> Filter;
        /// <summary>
        /// Passed to every provider; it decides which context-dependent nodes appear.
        /// </summary>
        public BGCalcGraphViewContext context;

        public List<SearchTreeEntry> CreateSearchTree(SearchWindowContext ctx)
        {
            List<SearchTreeEntry> tree = new List<SearchTreeEntry>
            {
                new SearchTreeGroupEntry(new GUIContent(E.Misc.jk), 0)
            };
            List<BGCalcUnitDefinition> all = BGCalcUnitDefinition.AllUnitTypes;
            foreach (Type aClass in BGUtil.GetAllImplementations(typeof(BGCalcCustomNodeProviderI)))
            {
                // Providers are created anew, through their parameterless constructors, each time
                // the tree is built.
                BGCalcCustomNodeProviderI provider = (BGCalcCustomNodeProviderI) Activator.CreateInstance(aClass);
                var definitions = provider.GetDefinitions(context);
                if(definitions!=null) all.AddRange(definitions);
            }

            // Filter runs after the providers' definitions are merged, so it can hide those nodes
            // as well.
            if (Filter != null) all = all.Where(Filter).ToList();
            
            // Sorting by full path keeps the entries of one folder together, so a group entry is
            // added before its leaves.
            var items = all.OrderBy(k => k.UnitPath);

            HashSet<string> paths = new HashSet<string>();
            
            foreach (var calcUnitDefinition in items)
            {
                string path = calcUnitDefinition.UnitPath;
                string folder = path;
                int level = 0;
                // Example: "Math/Vector/Add" adds group "Math" at level 1 and group "Vector" at
                // level 2, then leaf "Add" at level 3. Each group is added once, keyed by the
                // segments concatenated so far. A path with no slash becomes a leaf at level 1
                // under the root.
                var split = folder.Split('/');
                if (split.Length > 1)
                {
                    level++;

                    folder = split[^1];

                    string pathSoFar = E.Misc.dK;
                    for (var index = 0; index < split.Length - 1; index++)
                    {
                        string bit = split[index];
                        pathSoFar = pathSoFar + bit;
                        level = index + 1;
                        if (!paths.Contains(pathSoFar))
                        {
                            tree.Add(new SearchTreeGroupEntry(new GUIContent(bit), 0) {level = level});
                            paths.Add(pathSoFar);
                        }
                    }
                }

                tree.Add(new SearchTreeEntry(new GUIContent(folder)) {level = level + 1, userData = calcUnitDefinition});
            }

            return tree;
        }

        /// <summary>
        /// OnSelect must be set before the window can select an entry; its result is returned to
        /// the window unchanged.
        /// </summary>
        public bool OnSelectEntry(SearchTreeEntry SearchTreeEntry, SearchWindowContext context)
        {
            return OnSelect(SearchTreeEntry, context);
        }

        public static BGCalcSearchTreeProvider Get(BGCalcGraphViewContext context)
        {
            BGCalcSearchTreeProvider result = CreateInstance<BGCalcSearchTreeProvider>();
            result.context = context;
            return result;
        }


    }
}
