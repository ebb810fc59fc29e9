/*
 * Builds the meta context menu as new tool groups. Each group keeps only the tools that apply to
 * the given meta, and groups left empty are dropped.
 */
using System.Collections.Generic;

namespace BansheeGz.BGDatabase.Editor
{
    public class BGMetaToolProvider
    {

        /// <summary>
        /// Creates new instances on every call, so filtering one menu never changes another.
        /// </summary>
        List<BGMetaToolGroup> ProvideForAll()
        {
            return new List<BGMetaToolGroup>
            {
                new BGMetaToolGroup(new BGMetaToolReorder(), new BGMetaToolMoveUp(), new BGMetaToolMoveDown()),
                new BGMetaToolGroup(new BGMetaToolConvertNestedToRow(), new BGMetaToolConvertRowToNested()),
                new BGMetaToolGroup(new BGMetaToolClearEntityNames(), new BGMetaToolDuplicate(), new BGMetaToolDataStructureExtraction())
            };
        }


        public List<BGMetaToolGroup> Provide(BGMetaEntity meta)
        {
            var groups = ProvideForAll();

            //remove tools that doesn't comply with meta 
            for (var g = groups.Count - 1; g >= 0; g--)
            {
                var group = groups[g];
                var tools = group.Tools;
                // Both loops run backwards, so RemoveAt does not shift items that are still to be
                // checked.
                for (var i = tools.Count - 1; i >= 0; i--) if (!tools[i].Comply(meta)) tools.RemoveAt(i);
                if (group.Tools.Count == 0) groups.RemoveAt(g);
            }

            return groups;
        }

    }
}
