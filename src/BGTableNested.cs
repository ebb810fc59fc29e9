/*
 * Grid view of a nested table, limited to the entities whose owner relation points at one owner
 * entity. Filtering, batch delete and new-entity creation all go through that relation and owner.
 * The header can switch filtering off or return to the parent table, and a button deletes entities
 * that have no owner. When shown inside a parent view, To saves navigation state describing the
 * nested table, its page and its owner, and clears the relation fields.
 */
using System;
using System.Collections.Generic;
using BansheeGz.BGDatabase;
using UnityEditor;
using UnityEngine;
using Object = UnityEngine.Object;

namespace BansheeGz.BGDatabase.Editor
{
    public class BGTableNested : BGTableEntities
    {
        private readonly BGEntity owner;
        private readonly BGFieldRelationSingleContract relation;
        private readonly BGTableEntities parentTable;

        private int emptyEntitiesInRelation;
        private bool showAll;

        /// <summary>
        /// Collects entities whose relation cell is null. It is run again at deletion time, so it
        /// reflects current data rather than the count cached in the constructor.
        /// </summary>
        private List<BGEntity> CountEmptyEntities()
        {
            var ret = new List<BGEntity>();
            Meta.ForEachEntity(e =>
            {
                if (null != relation[e.Index]) return;
                ret.Add(e);
            });
            return ret;
        }

        public BGTableNested(BGEntityViewContext context, BGEntity owner, BGFieldRelationSingleContract relation,
            BGTableEntities parentTable = null, EditorWindow window = null) : base(relation.Meta, context, window)
        {
            this.owner = owner;
            this.relation = relation;
            this.parentTable = parentTable;

            // Computed once here and set to zero after a deletion; later edits do not refresh it.
            emptyEntitiesInRelation = CountEmptyEntities().Count;

            MarkDataDirty();
            MarkFilterDirty();
        }

        public override void AddEntity()
        {
            NewEntity().Name = BGEditorUtility.GenerateEntityName(relation.Meta);
        }

        public override void Filter(List<BGEntity> data)
        {
            if (showAll) return;
            if (null == relation || null == owner) return;

            // Walks backwards so RemoveAt does not shift entries that have not been visited yet.
            for (var i = data.Count - 1; i >= 0; i--)
            {
                var entity = data[i];
                if (!Equals(relation[entity.Index], owner)) data.RemoveAt(i);
            }
        }

        public override BGEntity NewEntity()
        {
            return ((BGMetaNestedContract) relation.Meta).NewEntity(owner);
        }

        public override void GetRowsForBatchDelete(int startRow, int endRow, HashSet<BGEntity> entities)
        {
            // The range includes both ends, and rows that belong to a different owner are skipped
            // even if selected.
            for (var row = startRow; row <= endRow; row++)
                if (Equals(relation[Meta[row].Index], owner))
                {
                    var entity = Meta[row];
                    // While deltaOn is set, entities whose deletion is disabled are left out.
                    if (deltaOn && DataProtectionUi.IsDeleteDisabled(entity.MetaId, entity.Id)) continue;
                    entities.Add(entity);
                }
        }

        public override BGEntity Owner => owner;

        public override void To(BGRepoGuiState state)
        {
            if (Context.parentView == null)
            {
                base.To(state);
                return;
            }

            // The relation fields are cleared, and exactly one Nested entry is written, holding
            // the meta Id, this table's page and the owner Id.
            state.RRelationId = null;
            state.RRelationTopMetaId = null;
            state.RRelationMetaId = null;
            state.RRelationOwnerMetaId = null;
            state.RRelationOwnerEntityId = null;

            if (Context.parentView.Delegate is BGTableEntities entities) state.DatabasePage = entities.Pager.Page;

            state.Nested = new BGRepoGuiState.NestedTableInfo[1];
            state.Nested[0] = new BGRepoGuiState.NestedTableInfo
            {
                MetaId = Meta.Id.ToString(),
                Page = Pager.Page,
                OwnerId = owner.Id.ToString()
            };
        }

        public override BGEntityNavigation.RowPointer CreatePointer()
        {
            // With no entity edit request recorded, the pointer targets the owner's nested table
            // itself; otherwise the base row pointer is used.
            return LastEditRequestEntityId.IsEmpty
                ? new BGEntityNavigation.NestedPointer(Meta.Id, owner.Id)
                : base.CreatePointer();
        }

        public override void MoreControls()
        {
            if (emptyEntitiesInRelation <= 0) return;

            if (!BGEditorUtility.Button(
                new GUIContent("Delete " + emptyEntitiesInRelation + " Unassigned",
                    "Delete entities which are not assigned to any owner"), 0))
                return;
            emptyEntitiesInRelation = 0;

            // Deletes the entities that are unassigned now, which may differ from the number shown
            // on the button.
            Meta.DeleteEntities(new HashSet<BGEntity>(CountEmptyEntities()));
        }

        public override void OnHeaderDraw()
        {
            if (null != Context.parentView && !DisableNavigationButtons)
            {
                // If the owner was deleted, the parent view falls back to parentTable and the
                // current GUI pass is ended.
                if (owner.IsDeleted)
                {
                    Context.parentView.Delegate = parentTable;
                    BGEditorUtility.ExitGui();
                }

                if (GUILayout.Button(
                    new GUIContent("<< Back to " + owner.Meta.Name + "." +
                                   owner.Name, BGBinaryResources.BGNavigateBack.Texture),
                    BGStyle.ButtonBack, GUILayout.Height(18)))
                {
                    BGEditorUtility.ResetHotControl();
                    // This table is pushed as a forward step before leaving; without a parent
                    // table, navigation goes to the owner entity's pointer instead.
                    BGEntityNavigation.AddForward(this);
                    if (parentTable != null) Context.parentView.Delegate = parentTable;
                    else BGEntityNavigation.Navigate(BGEntityNavigation.GetPointer(owner), BGEntityNavigation.EffectOrigin.Buttons);
                }
            }

            if (GUILayout.Button(
                showAll ? "Filtering is off - click to set filtering to ON" : "Filtering is on - click to set filtering to OFF",
                BGStyle.ButtonBack, GUILayout.Height(18)))
            {
                showAll = !showAll;
                // showAll is read by Filter, which returns early when it is true.
                Init();
            }
        }
    }
}
