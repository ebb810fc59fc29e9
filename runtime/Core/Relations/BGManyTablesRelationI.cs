using System.Collections.Generic;

namespace BansheeGz.BGDatabase
{
    /// <summary>A relation to the rows of several tables</summary>
    public interface BGManyTablesRelationI : BGAbstractRelationI
    {
        List<BGMetaEntity> RelatedMetas { get; }

        void AddRelatedMeta(BGMetaEntity meta);

        void RemoveRelatedMeta(BGMetaEntity meta);
    }
}
