/*
 * Relation fields whose targets may lie in several tables, kept as the list relatedMetaIds. The
 * creating constructor fills the list. AddRelatedMeta and RemoveRelatedMeta change it and fire a
 * structure change, and the JSON config stores it as RelatedIds next to the shared relation
 * settings. ToRef validates against the virtual RelatedMetas, so a subclass that overrides
 * RelatedMetas also changes which rows may be stored.
 */
using System.Collections.Generic;

namespace BansheeGz.BGDatabase
{
    /// <summary>A relation to rows of several tables (their ids are in the settings); values are stored as row references</summary>
    public abstract class BGFieldRelationMA<T, TStored> : BGFieldRelationBaseA<T, TStored>, BGManyTablesRelationI
    {
        private readonly List<BGId> relatedMetaIds = new List<BGId>();

        protected BGFieldRelationMA(BGMetaEntity meta, string name, List<BGMetaEntity> relatedMetas) : base(meta, name)
        {
            if (relatedMetas == null) return;
            // A null list leaves the field with no related tables. Unlike AddRelatedMeta, this
            // loop does not skip a table that appears twice in the list.
            foreach (var related in relatedMetas) relatedMetaIds.Add(related.Id);
        }

        protected BGFieldRelationMA(BGMetaEntity meta, BGId id, string name) : base(meta, id, name)
        {
        }

        public virtual List<BGMetaEntity> RelatedMetas
        {
            get
            {
                // A new list is built on each call. Ids that Repo.GetMeta does not resolve are
                // left out, so a table that is gone counts as unrelated for ToRef.
                var result = new List<BGMetaEntity>();
                foreach (var id in relatedMetaIds)
                {
                    var meta = Repo.GetMeta(id);
                    if (meta != null) result.Add(meta);
                }
                return result;
            }
        }

        public virtual void AddRelatedMeta(BGMetaEntity meta)
        {
            // Adding a table that is already related does nothing and fires no structure change.
            if (relatedMetaIds.Contains(meta.Id)) return;
            relatedMetaIds.Add(meta.Id);
            FireStructureChange();
        }

        /// <summary>The table is no longer related: references to its rows are cleared</summary>
        public virtual void RemoveRelatedMeta(BGMetaEntity meta)
        {
            if (!relatedMetaIds.Remove(meta.Id)) return;
            // The table's HasEntity serves as the id predicate, so for every row of this field's
            // table Without drops references to rows of the removed table and keeps the rest. For
            // example, in a single-row relation a reference into that table becomes Empty.
            foreach (var entity in Meta) SetStoredValue(entity.Index, Without(GetStoredValue(entity.Index), meta.HasEntity));
            FireStructureChange();
        }

        public override string ConfigToString()
        {
            var settings = ToSettings();
            settings.RelatedIds = relatedMetaIds.ConvertAll(id => id.ToString()).ToArray();
            WriteSettings(settings);
            return UnityEngine.JsonUtility.ToJson(settings);
        }

        public override void ConfigFromString(string config)
        {
            var settings = FromSettings(config);
            // The list is cleared first so that reading a config replaces the tables instead of
            // adding to them. Each stored id is parsed with BGId.Parse.
            relatedMetaIds.Clear();
            if (settings.RelatedIds != null)
            {
                foreach (var id in settings.RelatedIds) relatedMetaIds.Add(BGId.Parse(id));
            }
            ReadSettings(settings);
        }

        protected virtual void WriteSettings(RelationSettings settings)
        {
        }

        protected virtual void ReadSettings(RelationSettings settings)
        {
        }

        /// <summary>A reference to the row, after checking that it is a row of a related table</summary>
        protected BGRowRef ToRef(BGEntity entity)
        {
            // The row's table object must be one of the currently resolved RelatedMetas. The
            // reference stores both the table id and the row id.
            BGException.ThrowIf(!RelatedMetas.Contains(entity.Meta), "Relation [{0}] can not point to row [{1}]: its table is not related", FullName,
                entity.FullName);
            return new BGRowRef(entity.MetaId, entity.Id);
        }
    }
}
