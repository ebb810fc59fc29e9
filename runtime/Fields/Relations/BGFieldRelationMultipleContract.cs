/*
 * Stores an ordered list of rows from one related table as a list of row ids. When rows are
 * written, ToStored checks each row with ToId and removes repeats unless AllowDuplicates is set.
 * When rows are read, FromStored skips ids that no longer resolve. AllowDuplicates is saved
 * through the WriteSettings and ReadSettings hooks of the relation config.
 */
using System;
using System.Collections.Generic;

namespace BansheeGz.BGDatabase
{
    /// <summary>A relation to a list of rows of the related table; without AllowDuplicates a row is in the list once at most</summary>
    public abstract class BGFieldRelationMultipleContract : BGFieldRelationA<List<BGEntity>, List<BGId>>
    {
        private bool allowDuplicates;

        protected BGFieldRelationMultipleContract(BGMetaEntity meta, string name, BGMetaEntity relatedMeta) : base(meta, name, relatedMeta)
        {
        }

        protected BGFieldRelationMultipleContract(BGMetaEntity meta, BGId id, string name) : base(meta, id, name)
        {
        }

        /// <summary>Turning it off removes the repeated rows from every list</summary>
        public bool AllowDuplicates
        {
            get { return allowDuplicates; }
            set
            {
                // Setting the same value again is a no-op and fires no structure change.
                if (allowDuplicates == value) return;
                allowDuplicates = value;
                if (!value)
                {
                    // Only turning duplicates off rewrites the data: each row's list keeps the
                    // first copy of each id. For example, [a, b, a, c] becomes [a, b, c]. Turning
                    // duplicates on leaves the lists as they are.
                    foreach (var entity in Meta) SetStoredValue(entity.Index, Distinct(GetStoredValue(entity.Index)));
                }
                FireStructureChange();
            }
        }

        protected override void WriteSettings(RelationSettings settings)
        {
            settings.AllowDuplicates = allowDuplicates;
        }

        protected override void ReadSettings(RelationSettings settings)
        {
            allowDuplicates = settings.AllowDuplicates;
        }

        protected override List<BGEntity> FromStored(List<BGId> value)
        {
            // A null stored list gives null, not an empty list.
            if (value == null) return null;
            var related = RelatedMeta;
            var result = new List<BGEntity>(value.Count);
            foreach (var id in value)
            {
                // Ids whose rows cannot be found are dropped, so [a, missing, b] reads as [a, b].
                // If the related table cannot be resolved, every id is dropped and the result is
                // empty.
                var entity = related?.GetEntity(id);
                if (entity != null) result.Add(entity);
            }
            return result;
        }

        protected override List<BGId> ToStored(List<BGEntity> value)
        {
            // Null stays null. A row from another table makes ToId throw, so nothing is stored.
            var ids = value?.ConvertAll(ToId);
            // With duplicates disallowed, [r1, r2, r1] is stored as [r1, r2].
            return allowDuplicates ? ids : Distinct(ids);
        }

        protected override string StoredToString(List<BGId> value)
        {
            return BGFieldConvert.ListToString(value);
        }

        protected override List<BGId> StoredFromString(string value)
        {
            return BGFieldConvert.ListFromString<BGId>(value);
        }

        protected override bool StoredEquals(List<BGId> oldValue, List<BGId> newValue)
        {
            return BGFieldConvert.ListEquals(oldValue, newValue);
        }

        protected override bool Refers(List<BGId> value, Predicate<BGId> match)
        {
            // A null list refers to nothing.
            return value != null && value.Exists(match);
        }

        protected override List<BGId> Without(List<BGId> value, Predicate<BGId> match)
        {
            // A new list is returned that keeps the order of the ids that do not match; null stays
            // null.
            return value?.FindAll(id => !match(id));
        }
    }
}
