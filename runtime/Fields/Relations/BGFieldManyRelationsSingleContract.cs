/*
 * Holds one row per owning row, which may come from any of the related tables. The value is a
 * BGEntity, stored as a BGRowRef built by ToRef from the row's table id and row id. FromStored,
 * ToStored and the string pair convert between these forms, while Refers and Without let the base
 * clear references when rows or related tables are removed.
 */
using System;
using System.Collections.Generic;

namespace BansheeGz.BGDatabase
{
    /// <summary>A relation to one row of any of the related tables</summary>
    public abstract class BGFieldManyRelationsSingleContract : BGFieldRelationMA<BGEntity, BGRowRef>
    {
        protected BGFieldManyRelationsSingleContract(BGMetaEntity meta, string name, List<BGMetaEntity> relatedMetas) : base(meta, name, relatedMetas)
        {
        }

        protected BGFieldManyRelationsSingleContract(BGMetaEntity meta, BGId id, string name) : base(meta, id, name)
        {
        }

        protected override BGEntity FromStored(BGRowRef value)
        {
            return value.GetEntity(Repo);
        }

        protected override BGRowRef ToStored(BGEntity value)
        {
            // Null becomes BGRowRef.Empty, so no row is set. Any other row goes through ToRef,
            // which throws if the row's table is not in RelatedMetas.
            return value == null ? BGRowRef.Empty : ToRef(value);
        }

        protected override string StoredToString(BGRowRef value)
        {
            return value.IsEmpty ? null : value.ToString();
        }

        protected override BGRowRef StoredFromString(string value)
        {
            return new BGRowRef(value);
        }

        protected override bool Refers(BGRowRef value, Predicate<BGId> match)
        {
            // Only the row id is tested, not the table id, and an empty reference never matches.
            // Without relies on this to reset the value to Empty.
            return !value.IsEmpty && match(value.EntityId);
        }

        protected override BGRowRef Without(BGRowRef value, Predicate<BGId> match)
        {
            return Refers(value, match) ? BGRowRef.Empty : value;
        }
    }
}
