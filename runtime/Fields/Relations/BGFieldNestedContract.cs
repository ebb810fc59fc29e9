using System;
using System.Collections.Generic;
using UnityEngine;

namespace BansheeGz.BGDatabase
{
    /// <summary>
    /// A nested table owned by this field's rows: the value of a row is the list of nested rows whose owner relation points to it.
    /// Nested rows are added to and deleted from the nested table; deleting an owner row deletes its nested rows.
    /// </summary>
    public abstract class BGFieldNestedContract : BGField<List<BGEntity>>
    {
        private BGId nestedMetaId;
        private BGId ownerRelationId;
        private bool isReversedListOrderIgnored;

        /// <summary>Creates the field with a new nested table (named as the field) and its owner relation</summary>
        protected BGFieldNestedContract(BGMetaEntity meta, string name) : base(meta, name)
        {
            try
            {
                var nested = new BGMetaNested(meta.Repo, name);
                var relation = new BGFieldRelationSingle(nested, meta.Name, meta) { OnEntityDeleteMode = BGEntityDeleteRelationMode.DeleteRelation, System = true };
                nested.OwnerRelationId = relation.Id;
                nestedMetaId = nested.Id;
                ownerRelationId = relation.Id;
            }
            catch
            {
                Delete();
                throw;
            }
        }

        protected BGFieldNestedContract(BGMetaEntity meta, BGId id, string name) : base(meta, id, name)
        {
        }

        public BGMetaEntity NestedMeta
        {
            get { return Repo.GetMeta(nestedMetaId); }
        }

        public BGFieldRelationSingleContract OwnerRelation
        {
            get { return NestedMeta?.GetField(ownerRelationId, false) as BGFieldRelationSingleContract; }
        }

        public bool IsReversedListOrderIgnored
        {
            get { return isReversedListOrderIgnored; }
            set { ChangeSetting(ref isReversedListOrderIgnored, value); }
        }

        public override bool StoredValueIsTheSameAsValueType
        {
            get { return false; }
        }

        public override List<BGEntity> this[int entityIndex]
        {
            get { return OwnerRelation?.GetRelatedIn(Meta[entityIndex].Id) ?? new List<BGEntity>(); }
            set { throw new BGException("Field [{0}]: nested rows are added and deleted through the nested table [{1}]", FullName, NestedMeta?.Name); }
        }

        /// <summary>Nothing to save: the nested rows are saved with the nested table</summary>
        public override string ToString(int entityIndex)
        {
            return null;
        }

        public override void FromString(int entityIndex, string value)
        {
        }

        public override void ClearValue(int entityIndex)
        {
            NestedMeta?.DeleteEntities(this[entityIndex]);
        }

        public override string ConfigToString()
        {
            return JsonUtility.ToJson(new Settings
            {
                NestedMetaId = nestedMetaId.ToString(), OwnerRelationId = ownerRelationId.ToString(), ReversedListOrderIgnored = isReversedListOrderIgnored
            });
        }

        public override void ConfigFromString(string config)
        {
            var settings = string.IsNullOrEmpty(config) ? new Settings() : JsonUtility.FromJson<Settings>(config);
            nestedMetaId = string.IsNullOrEmpty(settings.NestedMetaId) ? BGId.Empty : BGId.Parse(settings.NestedMetaId);
            ownerRelationId = string.IsNullOrEmpty(settings.OwnerRelationId) ? BGId.Empty : BGId.Parse(settings.OwnerRelationId);
            isReversedListOrderIgnored = settings.ReversedListOrderIgnored;
        }

        protected override string ConvertToString(List<BGEntity> value)
        {
            return null;
        }

        protected override List<BGEntity> ConvertFromString(string value)
        {
            return null;
        }

        /// <summary>Deleting the field deletes its nested table</summary>
        protected override void OnDelete()
        {
            base.OnDelete();
            NestedMeta?.Delete();
        }

        [Serializable]
        private class Settings
        {
            public string NestedMetaId;
            public string OwnerRelationId;
            public bool ReversedListOrderIgnored;
        }
    }
}
