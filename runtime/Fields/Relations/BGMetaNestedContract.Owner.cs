using System;
using System.Collections.Generic;
using UnityEngine;

namespace BansheeGz.BGDatabase
{
    /// <summary>The owner side of a nested table: the relation field (in this table) that points to each row's owner row</summary>
    public abstract partial class BGMetaNestedContract
    {
        private BGId ownerRelationId;

        public BGId OwnerRelationId
        {
            get { return ownerRelationId; }
            internal set { ownerRelationId = value; }
        }

        public BGFieldRelationSingleContract OwnerRelation
        {
            get { return GetField(ownerRelationId, false) as BGFieldRelationSingleContract; }
        }

        /// <summary>The table of the owner rows</summary>
        public BGMetaEntity Owner
        {
            get { return OwnerRelation?.RelatedMeta; }
        }

        /// <summary>The first table up the owner chain that is not nested</summary>
        public BGMetaEntity TopLevelOwner
        {
            get
            {
                var owner = Owner;
                while (owner is BGMetaNestedContract nested) owner = nested.Owner;
                return owner;
            }
        }

        public BGEntity GetOwner(BGEntity entity)
        {
            return OwnerRelation?[entity.Index];
        }

        /// <summary>Adds a row that belongs to the owner row</summary>
        public BGEntity NewEntity(BGEntity owner)
        {
            return NewEntity(new NewEntityContext(entity =>
            {
                var relation = OwnerRelation;
                if (relation != null) relation[entity.Index] = owner;
            }));
        }

        /// <summary>The rows of this table that belong to the owner row</summary>
        public List<BGEntity> GetNested(BGEntity owner)
        {
            return OwnerRelation?.GetRelatedIn(owner.Id) ?? new List<BGEntity>();
        }

        public override string ConfigToString()
        {
            return JsonUtility.ToJson(new Settings { OwnerRelationId = ownerRelationId.ToString() });
        }

        public override void ConfigFromString(string config)
        {
            var settings = string.IsNullOrEmpty(config) ? null : JsonUtility.FromJson<Settings>(config);
            ownerRelationId = string.IsNullOrEmpty(settings?.OwnerRelationId) ? BGId.Empty : BGId.Parse(settings.OwnerRelationId);
        }

        [Serializable]
        private class Settings
        {
            public string OwnerRelationId;
        }
    }
}
