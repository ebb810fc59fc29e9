using System;
using System.Collections.Generic;

namespace BansheeGz.BGDatabase
{
    /// <summary>
    /// A field whose values point to rows, stored by the rows' ids. When rows it points to are deleted, the references to them are cleared,
    /// or (OnEntityDeleteMode DeleteRelation/RemoveEntity) the rows holding them are deleted as well.
    /// </summary>
    public abstract class BGFieldRelationBaseA<T, TStored> : BGFieldStoredA<T, TStored>, BGAbstractRelationI
    {
        private BGEntityDeleteRelationMode onEntityDeleteMode;
        private bool isReversedListOrderIgnored;

        protected BGFieldRelationBaseA(BGMetaEntity meta, string name) : base(meta, name)
        {
        }

        protected BGFieldRelationBaseA(BGMetaEntity meta, BGId id, string name) : base(meta, id, name)
        {
        }

        public BGEntityDeleteRelationMode OnEntityDeleteMode
        {
            get { return onEntityDeleteMode; }
            set { ChangeSetting(ref onEntityDeleteMode, value); }
        }

        public bool IsReversedListOrderIgnored
        {
            get { return isReversedListOrderIgnored; }
            set { ChangeSetting(ref isReversedListOrderIgnored, value); }
        }

        /// <summary>Rows of this field's table that point to the given row (an empty list if there are none)</summary>
        public List<BGEntity> GetRelatedIn(BGId entityId)
        {
            var result = new List<BGEntity>();
            foreach (var entity in Meta)
            {
                if (Refers(GetStoredValue(entity.Index), id => id == entityId)) result.Add(entity);
            }
            return result;
        }

        /// <summary>Whether the stored value refers to a row whose id matches</summary>
        protected abstract bool Refers(TStored value, Predicate<BGId> match);

        /// <summary>The stored value without the references to rows whose ids match</summary>
        protected abstract TStored Without(TStored value, Predicate<BGId> match);

        /// <summary>The list without repeats (the first of each stays)</summary>
        protected static List<TItem> Distinct<TItem>(List<TItem> items)
        {
            if (items == null) return null;
            var seen = new HashSet<TItem>();
            return items.FindAll(seen.Add);
        }

        protected internal override void OnEntitiesDeleted(BGMetaEntity deletedFrom, List<BGEntity> deleted)
        {
            if (!BGRelations.PointsTo(this, deletedFrom)) return;
            var ids = new HashSet<BGId>();
            foreach (var entity in deleted) ids.Add(entity.Id);
            var deleteRows = onEntityDeleteMode == BGEntityDeleteRelationMode.DeleteRelation || onEntityDeleteMode == BGEntityDeleteRelationMode.RemoveEntity;
            var toDelete = new List<BGEntity>();
            foreach (var entity in Meta.EntitiesToList())
            {
                var value = GetStoredValue(entity.Index);
                if (!Refers(value, ids.Contains)) continue;
                if (deleteRows) toDelete.Add(entity);
                else SetStoredValue(entity.Index, Without(value, ids.Contains));
            }
            if (toDelete.Count > 0) Meta.DeleteEntities(toDelete);
        }

        /// <summary>The relation settings shared by all relation types, plus the type's own</summary>
        [Serializable]
        protected class RelationSettings
        {
            public BGEntityDeleteRelationMode DeleteMode;
            public bool ReversedListOrderIgnored;
            public string RelatedId;
            public string[] RelatedIds;
            public bool AllowDuplicates;
        }

        protected RelationSettings ToSettings()
        {
            return new RelationSettings { DeleteMode = onEntityDeleteMode, ReversedListOrderIgnored = isReversedListOrderIgnored };
        }

        protected RelationSettings FromSettings(string config)
        {
            var settings = string.IsNullOrEmpty(config) ? new RelationSettings() : UnityEngine.JsonUtility.FromJson<RelationSettings>(config);
            onEntityDeleteMode = settings.DeleteMode;
            isReversedListOrderIgnored = settings.ReversedListOrderIgnored;
            return settings;
        }
    }
}
