/*
 * Relation fields that point into exactly one table, identified by relatedMetaId. The id is set by
 * the creating constructor or read back from the JSON config. ToId checks that rows belong to that
 * table before the subclasses store their ids. ConfigToString and ConfigFromString add RelatedId
 * to the shared relation settings, then call the WriteSettings and ReadSettings hooks so subtypes
 * can add their own values.
 */
namespace BansheeGz.BGDatabase
{
    /// <summary>A relation to the rows of one table (the related table's id is in the settings)</summary>
    public abstract class BGFieldRelationA<T, TStored> : BGFieldRelationBaseA<T, TStored>, BGRelationI
    {
        private BGId relatedMetaId;

        protected BGFieldRelationA(BGMetaEntity meta, string name, BGMetaEntity relatedMeta) : base(meta, name)
        {
            // A non-null table sets the id and returns. A null table makes the field call Delete
            // and then throw, so the field is never left without a related table id.
            if (relatedMeta != null)
            {
                relatedMetaId = relatedMeta.Id;
                return;
            }
            Delete();
            throw new BGException("Relation [{0}] needs a related table", name);
        }

        protected BGFieldRelationA(BGMetaEntity meta, BGId id, string name) : base(meta, id, name)
        {
        }

        public BGMetaEntity RelatedMeta
        {
            get { return Repo.GetMeta(relatedMetaId); }
        }

        public BGMetaEntity To
        {
            get { return RelatedMeta; }
        }

        public override string ConfigToString()
        {
            // The order matters: ToSettings fills the shared values, RelatedId is added, and the
            // subclass hook runs last, so all of them go into the same JSON object.
            var settings = ToSettings();
            settings.RelatedId = relatedMetaId.ToString();
            WriteSettings(settings);
            return UnityEngine.JsonUtility.ToJson(settings);
        }

        public override void ConfigFromString(string config)
        {
            var settings = FromSettings(config);
            // A missing or empty RelatedId gives BGId.Empty rather than a parse.
            relatedMetaId = string.IsNullOrEmpty(settings.RelatedId) ? BGId.Empty : BGId.Parse(settings.RelatedId);
            ReadSettings(settings);
        }

        protected virtual void WriteSettings(RelationSettings settings)
        {
        }

        protected virtual void ReadSettings(RelationSettings settings)
        {
        }

        /// <summary>The row's id, after checking that it is a row of the related table</summary>
        protected BGId ToId(BGEntity entity)
        {
            // The check compares table ids, so a row of any other table, including a nested or
            // view table, throws before its id can be stored.
            BGException.ThrowIf(entity.MetaId != relatedMetaId, "Relation [{0}] can not point to row [{1}]: it is not a row of table [{2}]", FullName,
                entity.FullName, RelatedMeta?.Name);
            return entity.Id;
        }
    }
}
