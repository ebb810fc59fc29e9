/*
 * Shows, as a nested-meta table, the entities whose relation field points at one parent entity.
 * Filtering, the return-button header, the navigation pointer and the saved GUI state all reuse
 * static helpers of BGReverseRelationRowTable. Adding is two-step: a popup chooser picks an owner
 * entity, then a new nested entity is created linked both to the parent and to that owner.
 */
using BansheeGz.BGDatabase;
using System.Collections.Generic;
using UnityEditor;
using UnityEngine;

/*
 * Table for outer reference nested
 *
 * Keeps topMetaId - id of meta the navigation started from, it is used to build navigation pointer
 */
namespace BansheeGz.BGDatabase.Editor
{
    public class BGReverseRelationNestedTable : BGTableNested
    {
        #region fields

        public BGId TopMetaId => topMetaId;

        private readonly BGAbstractRelationI relation;

        private readonly BGEntity parentEntity;

        private readonly BGField field;

        private readonly BGTableEntities parentTable;

        private readonly BGId topMetaId;

        private readonly BGMetaNestedContract metaNested;

        #endregion

        #region simple methods

        /// <summary>
        /// The base table is built on the nested meta's owner relation, so the relation's meta must
        /// be a nested meta or the cast throws. Batch operations are switched off.
        /// </summary>
        public BGReverseRelationNestedTable(BGId topMetaId, BGAbstractRelationI relation, BGEntityViewContext context, BGEntity parentEntity, BGTableEntities parentTable, EditorWindow window) : base(context, null, ((BGMetaNestedContract) ((BGField) relation).Meta).OwnerRelation, window: window)
        {
            this.topMetaId = topMetaId;

            this.relation = relation;
            field = (BGField) relation;
            this.parentEntity = parentEntity;
            this.parentTable = parentTable;
            metaNested = (BGMetaNestedContract) field.Meta;
            BatchNotAllowed = true;
        }

        public override void Filter(List<BGEntity> list)
        {
            BGReverseRelationRowTable.Filter(list, relation, parentEntity);
        }

        public override void OnHeaderDraw()
        {
            BGReverseRelationRowTable.OnHeaderDraw(this, parentEntity, parentTable);
        }

        /// <summary>
        /// The pointer's current entity is the last edit request, so navigating back restores the
        /// highlighted row.
        /// </summary>
        public override BGEntityNavigation.RowPointer CreatePointer() =>
            BGReverseRelationRowTable.CreatePointer(topMetaId, field, LastEditRequestEntityId, parentEntity);

        public override void To(BGRepoGuiState state)
        {
            BGReverseRelationRowTable.To(state, Pager.Page, field, parentEntity);
        }

        public override void AddEntity()
        {
            // The chooser lists entities of the nested meta's owner, the only valid targets for
            // the owner relation.
            var metaManagerA = BGMetaManagerA.GetManager(metaNested.Owner.GetType());
            var entityChoser = metaManagerA.GetEntityChoser(metaNested.Owner);
            var close = false;
            // Close is set even when nothing was chosen, so the popup shuts on its next GUI pass.
            // A null choice creates no entity.
            entityChoser.OnSelect = entity =>
            {
                close = true;
                if (entity == null) return;

                // The new entity gets a generated name, the reverse relation set to the parent (so
                // it passes the filter), and the owner relation set to the chosen entity.
                field.Meta.NewEntity(new BGMetaEntity.NewEntityContext(newEntity =>
                {
                    newEntity.Name = BGEditorUtility.GenerateEntityName(newEntity.Meta);
                    field.SetValue(newEntity.Index, parentEntity);
                    ((BGFieldContract) metaNested.OwnerRelation).SetValue(newEntity.Index, entity);
                }));
            };

            var popup = BGPopup2.GetPopup("Choose entity", popup1 =>
            {
                entityChoser.Gui();
                if (close)
                    popup1.Close();
            }, null, window => BGEditorUtility.SaveWindowPosition(window, "BGReverseRelationNestedTable.AddEntity"));
            // Drops down at the mouse as a 550 by 500 window; its position is saved under this
            // method's key.
            popup.ShowAsDropDown(new Rect(GUIUtility.GUIToScreenPoint(Event.current.mousePosition), new Vector2(2, 2)), new Vector2(550, 500));
        }

        #endregion
    }
}
