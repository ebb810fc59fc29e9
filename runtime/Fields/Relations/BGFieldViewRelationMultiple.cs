/*
 * A multi-row relation whose allowed tables are the tables mapped by a view, not a stored list.
 * The base is created with no related tables. RelatedMetas is overridden to return the view's
 * tables, and because ToRef checks against RelatedMetas, rows are validated against the view. The
 * view id reuses the RelatedId slot of the shared relation settings.
 */
using System.Collections.Generic;

namespace BansheeGz.BGDatabase
{
    /// <summary>A relation to a list of rows of the tables that the view maps (the view's id is in the settings)</summary>
    [FieldDescriptor(Name = "viewRelationMultiple", Folder = "Relation", ManagerType = "BansheeGz.BGDatabase.Editor.BGFieldManagerViewRelationMultiple")]
    public class BGFieldViewRelationMultiple : BGFieldManyRelationsMultiple, BGFieldViewRelationI
    {
        private BGId viewId;

        public BGFieldViewRelationMultiple(BGMetaEntity meta, string name, BGMetaView view) : base(meta, name, null)
        {
            // A non-null view sets the id and returns. A null view makes the field call Delete and
            // throw.
            if (view != null)
            {
                viewId = view.Id;
                return;
            }
            Delete();
            throw new BGException("View relation [{0}] needs a view", name);
        }

        public BGFieldViewRelationMultiple(BGMetaEntity meta, BGId id, string name) : base(meta, id, name)
        {
        }

        public BGMetaView View
        {
            get { return Repo.GetView(viewId); }
        }

        /// <summary>The tables the view maps</summary>
        public override List<BGMetaEntity> RelatedMetas
        {
            // The list follows the view's current tables, and is empty when the view cannot be
            // resolved.
            get { return View?.Metas ?? new List<BGMetaEntity>(); }
        }

        public override void AddRelatedMeta(BGMetaEntity meta)
        {
            // Tables cannot be added or removed one at a time; both methods always throw.
            throw new BGException("The tables of view relation [{0}] are the tables of its view", FullName);
        }

        public override void RemoveRelatedMeta(BGMetaEntity meta)
        {
            throw new BGException("The tables of view relation [{0}] are the tables of its view", FullName);
        }

        protected override void WriteSettings(RelationSettings settings)
        {
            base.WriteSettings(settings);
            // The base settings are written first, then RelatedId is set to the view id.
            // ReadSettings reads it back the same way, and an empty value gives BGId.Empty.
            settings.RelatedId = viewId.ToString();
        }

        protected override void ReadSettings(RelationSettings settings)
        {
            base.ReadSettings(settings);
            viewId = string.IsNullOrEmpty(settings.RelatedId) ? BGId.Empty : BGId.Parse(settings.RelatedId);
        }
    }
}
