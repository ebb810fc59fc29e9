/*
 * Narrows the metas a partition meta-reference field can offer for one entity. After the base Open
 * prepares the list, metas referenced by any other entity of the field's table are excluded, as
 * are metas that do not support vertical partitioning.
 */
using System;
using System.Collections.Generic;
using BansheeGz.BGDatabase;

namespace BansheeGz.BGDatabase.Editor
{
    public class BGFieldManagerPartitionMetaReference : BGFieldManagerMetaReference
    {
        public override void Open(BGField field, BGEntity entity)
        {
            base.Open(field, entity);

            var metaReference = (BGFieldMetaReference)field;

            var allPartitioned = new HashSet<BGMetaEntity>();
            field.Meta.ForEachEntity(e =>
            {
                // The edited entity is skipped so its own current meta stays selectable; entities
                // with no reference are ignored.
                if (e.Index == entity.Index) return;
                var metaEntity = metaReference[e.Index];
                if (metaEntity == null) return;
                
                allPartitioned.Add(metaEntity);
            });
            list.Filter(metaEntity =>
            {
                if (!BGAddonPartition.IsSupportedForVerticalPartitioning(metaEntity)) return false;
                //not already chosen in other partitions
                if (allPartitioned.Contains(metaEntity)) return false;
                
                return true;
            });
            
        }
    }
}
