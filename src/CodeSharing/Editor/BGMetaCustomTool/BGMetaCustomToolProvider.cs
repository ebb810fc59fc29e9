/*
 * Finds and holds the tool providers. The first read of Providers takes the types returned by
 * BGUtil.GetAllSubTypes for BGMetaCustomToolProvider, creates one instance of each and caches the
 * list in a static field for every later read. Each provider then builds the tools for a given
 * meta through GetTools.
 */
using System.Collections.Generic;
using UnityEngine;

namespace BansheeGz.BGDatabase.Editor
{
    [BGDoc(@"
You can easily provide some custom tools for export, generation, etc for <BGMetaEntity>.  
The result is panel in <BGMetaSettings, UI> (`tools` tab).  
Panel displays all <BGMetaCustomTool>'s you provided.  
There are some <BGMetaCustomTool>'s provided out of the box - see <BGMetaManagerE.GetCustomTools>",announce = true)]
    public abstract class BGMetaCustomToolProvider
    {
        private static List<BGMetaCustomToolProvider> providers;

        [BGDoc("Build list of your own custom tools, and provide them.")]
        public abstract BGMetaCustomTool[] GetTools(BGMetaEntity meta);

        public static List<BGMetaCustomToolProvider> Providers
        {
            get
            {
                // The cached list is returned on every later read, so the type scan runs at most
                // once while the static field holds a list.
                if (providers != null) return providers;
                providers = new List<BGMetaCustomToolProvider>();
                foreach (var type in BGUtil.GetAllSubTypes(typeof(BGMetaCustomToolProvider)))
                {
                    // A provider whose creation throws is skipped silently, so one failing type
                    // does not keep the others out of the list.
                    try
                    {
                        var provider = BGUtil.Create<BGMetaCustomToolProvider>(type);
                        providers.Add(provider);
                    }
                    catch
                    {
                        //ignored
                    }
                }


                return providers;
            }
        }
    }
}
