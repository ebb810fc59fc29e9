/*
 * Stores one row of the related table as its id, with BGId.Empty meaning no row. The conversion
 * pairs map null and Empty onto each other. Refers and Without let the base clear the id when the
 * row it names is deleted.
 */
using System;

namespace BansheeGz.BGDatabase
{
    /// <summary>A relation to one row of the related table</summary>
    public abstract class BGFieldRelationSingleContract : BGFieldRelationA<BGEntity, BGId>
    {
        protected BGFieldRelationSingleContract(BGMetaEntity meta, string name, BGMetaEntity relatedMeta) : base(meta, name, relatedMeta)
        {
        }

        protected BGFieldRelationSingleContract(BGMetaEntity meta, BGId id, string name) : base(meta, id, name)
        {
        }

        protected override BGEntity FromStored(BGId value)
        {
            // Empty gives null without a lookup, and so does a missing related table. Otherwise
            // the result is whatever the table's GetEntity returns for the id.
            return value.IsEmpty ? null : RelatedMeta?.GetEntity(value);
        }

        protected override BGId ToStored(BGEntity value)
        {
            return value == null ? BGId.Empty : ToId(value);
        }

        protected override string StoredToString(BGId value)
        {
            // Empty is saved as null, not as a string form of the empty id.
            return value.IsEmpty ? null : value.ToString();
        }

        protected override BGId StoredFromString(string value)
        {
            return BGId.Parse(value);
        }

        protected override bool Refers(BGId value, Predicate<BGId> match)
        {
            // Empty never matches, so Without returns an unset value unchanged.
            return !value.IsEmpty && match(value);
        }

        protected override BGId Without(BGId value, Predicate<BGId> match)
        {
            return Refers(value, match) ? BGId.Empty : value;
        }
    }
}
