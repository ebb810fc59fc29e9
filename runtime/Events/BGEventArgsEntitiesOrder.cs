using System;

namespace BansheeGz.BGDatabase
{
    /// <summary>The rows of a table were reordered</summary>
    public class BGEventArgsEntitiesOrder : EventArgs
    {
        public BGEventArgsEntitiesOrder(BGMetaEntity meta)
        {
            Meta = meta;
        }

        public BGMetaEntity Meta { get; }
    }
}
