/*
 * Shows the entities of the relation field's meta whose relation points at one parent entity, and
 * lets new ones be added already linked to it. Its static helpers are shared with the nested
 * variant. Filter trims a loaded list to the related entities. OnHeaderDraw draws a return button
 * that restores the parent table or navigates back to the parent. CreatePointer and To encode the
 * same relation, field and parent ids as a navigation pointer or as saved GUI state.
 */
using System;
using System.Collections.Generic;
using UnityEditor;
using UnityEngine;

/*
 * Table for outer reference row
 */
namespace BansheeGz.BGDatabase.Editor
{
    public class BGReverseRelationRowTable : BGTableRow
    {
        #region fields

        public BGId TopMetaId => topMetaId;

        private readonly BGAbstractRelationI relation;

        private readonly BGEntity parentEntity;

        private readonly BGField field;

        private readonly BGTableEntities parentTable;

        private readonly BGId topMetaId;

        #endregion

        #region simple methods

        public BGReverseRelationRowTable(BGId topMetaId, BGAbstractRelationI relation, BGEntityViewContext context, BGEntity parentEntity, BGTableEntities parentTable, EditorWindow window) : base(((BGField) relation).Meta, context, window: window)
        {
            this.topMetaId = topMetaId;
            this.relation = relation;
            field = (BGField) relation;
            this.parentEntity = parentEntity;
            this.parentTable = parentTable;
            // Marks data dirty so the first draw loads and filters the rows.
            MarkDataDirty();
        }

        public override void Filter(List<BGEntity> list)
        {
            Filter(list, relation, parentEntity);
        }

        public override void AddEntity()
        {
            NewEntity();
        }

        /// <summary>
        /// Setting the relation to the parent entity makes the new row pass Filter and appear in
        /// this table.
        /// </summary>
        public override BGEntity NewEntity() => field.Meta.NewEntity(new BGMetaEntity.NewEntityContext(entity =>
        {
            entity.Name = BGEditorUtility.GenerateEntityName(entity.Meta);
            field.SetValue(entity.Index, parentEntity);
        }));

        public override void OnHeaderDraw() => OnHeaderDraw(this, parentEntity, parentTable);

        public override BGEntityNavigation.RowPointer CreatePointer() => CreatePointer(topMetaId, field, LastEditRequestEntityId, parentEntity);

        public override void To(BGRepoGuiState state) => To(state, Pager.Page, field, parentEntity);

        #endregion

        #region static

        /// <summary>
        /// Clears the nested state and stores the page plus field, field meta, parent meta and
        /// parent entity ids as strings.
        /// </summary>
        public static void To(BGRepoGuiState state, int page, BGField field, BGEntity parentEntity)
        {
            state.DatabasePage = page;
            state.Nested = null;
            state.RRelationId = field.Id.ToString();
            state.RRelationMetaId = field.MetaId.ToString();
            state.RRelationOwnerMetaId = parentEntity.MetaId.ToString();
            state.RRelationOwnerEntityId = parentEntity.Id.ToString();
        }

        /**
         *   filter list to contain only entities from having inbound relation
         */
        public static void Filter(List<BGEntity> list, BGAbstractRelationI relation, BGEntity parentEntity)
        {
            // A null relation or parent leaves the list unfiltered.
            if (relation == null || parentEntity == null) return;
            // A null related list counts as empty, so every row is removed. Iterating backwards
            // keeps indexes valid while removing: for [A,B,C] with {B} related, C goes at i=2, B
            // stays, A goes at i=0.
            var filtered = new HashSet<BGEntity>(relation.GetRelatedIn(parentEntity.Id) ?? new List<BGEntity>());
            //remove entities which are not related
            for (var i = list.Count - 1; i >= 0; i--)
            {
                var entity = list[i];
                if (!filtered.Contains(entity))
                    list.RemoveAt(i);
            }
        }

        //static method so that BGReverseRelationNestedTable could use it
        public static void OnHeaderDraw(BGTableEntities table, BGEntity parentEntity, BGTableEntities parentTable)
        {
            // No return button when navigation is disabled, as in the popup.
            if (table.DisableNavigationButtons) return;
            if (GUILayout.Button(new GUIContent(@"<< Return to " + parentEntity.Meta.Name + @":" + parentEntity.Name, BGBinaryResources.BGNavigateBack.Texture), BGStyle.ButtonBack, GUILayout.Height(18)))
            {
                BGEditorUtility.ResetHotControl();

                // The current table goes to forward history first. With both a parent table and a
                // parent view, the parent table is swapped back in with the parent entity
                // selected; otherwise navigation falls back to a pointer.
                BGEntityNavigation.AddForward(table);
                if (parentTable != null && table.Context.parentView != null)
                {
                    table.Context.parentView.Delegate = parentTable;
                    parentTable.Select(parentEntity);
                    return;
                }

                BGEntityNavigation.Navigate(BGEntityNavigation.GetPointer(parentEntity), BGEntityNavigation.EffectOrigin.Buttons);
            }
        }

        /// <summary>
        /// Bundles top meta, field meta, current entity, parent meta, field and parent entity ids.
        /// </summary>
        public static BGEntityNavigation.RowPointer CreatePointer(BGId topMetaId, BGField field, BGId currentEntityId, BGEntity parentEntity) =>
            new BGEntityNavigation.ReverseRelationPointer(topMetaId, field.MetaId, currentEntityId, parentEntity.MetaId, field.Id, parentEntity.Id);

        #endregion
    }
}
