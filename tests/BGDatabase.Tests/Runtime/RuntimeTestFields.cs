/*
 * Defines minimal field types for the runtime tests: an int field stored as invariant text, and a
 * single relation to rows of one other table. The relation field keeps only the related table's id
 * as its config and resolves rows through it when reading saved text. When rows in that table are
 * deleted, it deletes or clears the rows that point to them.
 */
using System.Collections.Generic;
using System.Globalization;
using BansheeGz.BGDatabase;

namespace BGDatabase.Tests.Runtime
{
    /// <summary>A plain int field, as a concrete field type builds on BGField&lt;T&gt;</summary>
    internal class TestIntField : BGField<int>
    {
        public TestIntField(BGMetaEntity meta, string name) : base(meta, name)
        {
        }

        /// <summary>
        /// Takes an id as well, unlike the name-only constructor the tests call.
        /// </summary>
        public TestIntField(BGMetaEntity meta, BGId id, string name) : base(meta, id, name)
        {
        }

        protected override string ConvertToString(int value)
        {
            // Invariant culture keeps the text the same whatever the current culture is.
            return value.ToString(CultureInfo.InvariantCulture);
        }

        protected override int ConvertFromString(string value)
        {
            return int.Parse(value, CultureInfo.InvariantCulture);
        }
    }

    /// <summary>A relation to one row of another table (its settings: the related table's id); it clears references to deleted rows</summary>
    internal class TestRelationField : BGField<BGEntity>, BGRelationI
    {
        /// <summary>
        /// Set by the first constructor or by ConfigFromString; the id constructor leaves it unset.
        /// </summary>
        private BGId relatedMetaId;

        public TestRelationField(BGMetaEntity meta, string name, BGMetaEntity related) : base(meta, name)
        {
            relatedMetaId = related.Id;
        }

        public TestRelationField(BGMetaEntity meta, BGId id, string name) : base(meta, id, name)
        {
        }

        public BGMetaEntity RelatedMeta
        {
            // Looked up by id on each access.
            get { return Repo.GetMeta(relatedMetaId); }
        }

        public BGEntityDeleteRelationMode OnEntityDeleteMode { get; set; }

        public bool IsReversedListOrderIgnored { get; set; }

        public List<BGEntity> GetRelatedIn(BGId entityId)
        {
            // Scans every row of this table.
            return Meta.FindEntities(entity => this[entity.Index]?.Id == entityId);
        }

        public override string ConfigToString()
        {
            return relatedMetaId.ToString();
        }

        public override void ConfigFromString(string config)
        {
            relatedMetaId = BGId.Parse(config);
        }

        protected override string ConvertToString(BGEntity value)
        {
            return value.Id.ToString();
        }

        protected override BGEntity ConvertFromString(string value)
        {
            // Needs relatedMetaId to be set first, since the row is found in the related table.
            return RelatedMeta.GetEntity(BGId.Parse(value));
        }

        protected override void OnEntitiesDeleted(BGMetaEntity deletedFrom, List<BGEntity> deleted)
        {
            // Deletions in any other table don't concern this field.
            if (deletedFrom != RelatedMeta) return;
            var referring = Meta.FindEntities(entity => deleted.Contains(this[entity.Index]));
            // DeleteRelation deletes the referring rows; any other mode only clears their value.
            if (OnEntityDeleteMode == BGEntityDeleteRelationMode.DeleteRelation) Meta.DeleteEntities(referring);
            else foreach (var entity in referring) ClearValue(entity.Index);
        }
    }
}
