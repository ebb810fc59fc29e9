using System;

namespace BansheeGz.BGDatabase
{
    /// <summary>A table or its fields have changed</summary>
    public class BGEventArgsMeta : EventArgs
    {
        public BGEventArgsMeta(BGMetaEntity meta)
        {
            Meta = meta;
        }

        public BGMetaEntity Meta { get; }
    }
}
