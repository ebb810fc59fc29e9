/*
 * Holds, for each row, a list of related rows that may come from any of several tables, stored as
 * a list of BGRowRef. ToStored turns entities into refs and drops repeats unless AllowDuplicates
 * is set. FromStored resolves each ref against Repo and leaves out refs whose GetEntity returns
 * null. WriteSettings and ReadSettings keep the flag in the relation settings, and Refers and
 * Without find or strip refs by entity id.
 */
using System;
using System.Collections.Generic;

namespace BansheeGz.BGDatabase
{
    /// <summary>A relation to a list of rows of any of several tables; without AllowDuplicates a row is in the list once at most</summary>
    [FieldDescriptor(Name = "manyRelationsMultiple", Folder = "Relation", ManagerType = "BansheeGz.BGDatabase.Editor.BGFieldManagerManyRelationsMultiple")]
    public class BGFieldManyRelationsMultiple : BGFieldRelationMA<List<BGEntity>, List<BGRowRef>>
    {
        /// <summary>
        /// This starts false unless ReadSettings sets it, so by default a row appears at most once
        /// in each list.
        /// </summary>
        private bool allowDuplicates;

        public BGFieldManyRelationsMultiple(BGMetaEntity meta, string name, List<BGMetaEntity> relatedMetas) : base(meta, name, relatedMetas)
        {
        }

        public BGFieldManyRelationsMultiple(BGMetaEntity meta, BGId id, string name) : base(meta, id, name)
        {
        }

        /// <summary>Turning it off removes the repeated rows from every list</summary>
        public bool AllowDuplicates
        {
            get { return allowDuplicates; }
            set
            {
                // Setting the same value returns early, so no rows are rewritten and no structure
                // change fires.
                if (allowDuplicates == value) return;
                allowDuplicates = value;
                if (!value)
                {
                    // When duplicates are turned off, every row's stored list is rewritten right
                    // away, so lists that already hold a row twice lose the repeats.
                    foreach (var entity in Meta) SetStoredValue(entity.Index, Distinct(GetStoredValue(entity.Index)));
                }
                // This fires whenever the flag actually changes, whether it is turned on or off.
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

        protected override List<BGEntity> FromStored(List<BGRowRef> value)
        {
            if (value == null) return null;
            var result = new List<BGEntity>(value.Count);
            foreach (var rowRef in value)
            {
                var entity = rowRef.GetEntity(Repo);
                // Refs whose entity cannot be found are dropped, so the result can be shorter than
                // the stored list. The capacity is sized for the case where every ref resolves.
                if (entity != null) result.Add(entity);
            }
            return result;
        }

        protected override List<BGRowRef> ToStored(List<BGEntity> value)
        {
            // A null list stays null. ConvertAll keeps the order, and Distinct is applied only
            // when duplicates are not allowed.
            var refs = value?.ConvertAll(ToRef);
            return allowDuplicates ? refs : Distinct(refs);
        }

        protected override string StoredToString(List<BGRowRef> value)
        {
            return BGFieldConvert.ListToString(value.ConvertAll(rowRef => rowRef.ToString()));
        }

        protected override List<BGRowRef> StoredFromString(string value)
        {
            // Each text becomes a BGRowRef through its string constructor, the reverse of the
            // rowRef.ToString() calls that StoredToString makes.
            return BGFieldConvert.ListFromString<string>(value).ConvertAll(text => new BGRowRef(text));
        }

        protected override bool StoredEquals(List<BGRowRef> oldValue, List<BGRowRef> newValue)
        {
            return BGFieldConvert.ListEquals(oldValue, newValue);
        }

        protected override bool Refers(List<BGRowRef> value, Predicate<BGId> match)
        {
            // Returns true when any ref points at an entity id the predicate matches. A null list
            // refers to nothing.
            return value != null && value.Exists(rowRef => match(rowRef.EntityId));
        }

        protected override List<BGRowRef> Without(List<BGRowRef> value, Predicate<BGId> match)
        {
            // Keeps, in order, the refs whose entity id does not match. A null list stays null.
            return value?.FindAll(rowRef => !match(rowRef.EntityId));
        }
    }
}
