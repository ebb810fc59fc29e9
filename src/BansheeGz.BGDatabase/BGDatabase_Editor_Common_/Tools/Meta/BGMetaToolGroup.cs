/*
 * A section of meta menu tools. The provider drops the tools that do not apply to a meta.
 */
using System.Collections.Generic;

namespace BansheeGz.BGDatabase.Editor
{
    public class BGMetaToolGroup
    {
        public readonly List<BGMetaToolA> Tools = new List<BGMetaToolA>();

        public BGMetaToolGroup(params BGMetaToolA[] tools)
        {
            Tools.AddRange(tools);
        }
    }
}
