/*
 * Builds a table column for an inbound relation field: each cell is a button summarizing the
 * entities whose relation points at the row's entity. Clicking it records the edit request, pushes
 * a back-navigation entry and opens those related entities as a table. If the context has a parent
 * view, the new table replaces that view's delegate in place; otherwise it opens in a popup.
 * Static helpers choose which inbound fields qualify as reverse-relation columns. They build the
 * row or nested table that matches the relation's meta, carrying the meta id where the navigation
 * chain began.
 */
using BansheeGz.BGDatabase;
using System;
using System.Collections.Generic;
using UnityEditor;
using UnityEngine;

// For inbound relation fields - show column with hyperlinks

namespace BansheeGz.BGDatabase.Editor
{
    public partial class BGReverseRelationColumn : BGTableView<BGEntity>.Column, BGEntitiesColumnI
    {
        private readonly BGTableEntityRowHighlighter rowHighlighter;

        private readonly BGField field;
        private readonly BGAbstractRelationI relation;
        private readonly BGEntityViewContext context;
        private readonly BGMetaEntity meta;

        private readonly string columnId;

        public BGId FieldId => field.Id;

        public string ColumnId => columnId;

        public override void OnGui(BGEntity entity, BGFieldViewContext fieldContext)
        {
            // A null or empty result switches the button to its empty style; the same list feeds
            // the button caption.
            var list = relation.GetRelatedIn(entity.Id);
            var empty = list == null || list.Count == 0;
            var guiContent = BGFieldManagerNested.GetButtonText(list);

            // "button" 
            if (GUILayout.Button(guiContent, BGFieldManagerWithButtonA.GetButtonStyle(fieldContext.Last, !empty), fieldContext.Options))
            {
                // Records this entity and field as the last edit request before the view is
                // swapped, then clears the hot control so the button press does not linger.
                context.SetLastEditRequestEntityId(entity.Id, field.Id);
                BGEditorUtility.ResetHotControl();

                //navigation - if navigation is not event driven
                if (!BGEntityNavigation.IgnoreNavigation)
                {
                    // Opening a new view drops forward history. The back entry is a full table
                    // pointer when the parent view shows a table, else a plain meta/entity
                    // pointer.
                    BGEntityNavigation.ClearForward();
                    if (context.parentView?.Delegate is BGTableEntities table)
                        BGEntityNavigation.AddBack(table.CreatePointer());
                    else
                        BGEntityNavigation.AddBack(entity.MetaId, entity.Id);
                }

                // The popup branch passes the field's own meta id as the top meta id, and disables
                // the new table's navigation buttons, which hides its return button.
                if (context.parentView != null)
                    context.parentView.Delegate = GetRelationTable(relation, entity, context.parentView);
                else
                    BGFieldManagerNested.ShowPopup("Related entities", context.Mode, (window, popupContext) =>
                    {
                        var tableEntities = GetTable(relation, entity, null, field.MetaId, popupContext, window);
                        tableEntities.DisableNavigationButtons = true;
                        return tableEntities;
                    });
            }

            // Runs after the button so the highlighter sees the button's control id and can tint
            // the cell for selection or the current row.
            rowHighlighter?.FieldPostProcess(entity, fieldContext, this);
        }


        #region static

        /// <summary>
        /// Plain concatenation with no separator, e.g. the meta id string immediately followed by
        /// the field id string.
        /// </summary>
        public static string GetColumnId(BGField field) => field.MetaId + field.Id.ToString();

        /// <summary>
        /// Returns an empty list, never null, when the meta has no inbound relations.
        /// </summary>
        public static List<BGField> GetReverseRelations(BGMetaEntity meta, Predicate<BGField> filter = null)
        {
            var res = new List<BGField>();
            var inbounds = meta.RelationsInboundNullable;
            if (inbounds == null) return res;


            foreach (var a in inbounds)
            {
                var field = (BGField) a;

                //nested and system/addon not supported
                if (field is BGFieldNested || field.Meta.System || !string.IsNullOrEmpty(field.Meta.Addon)) continue;

                // Keeps only fields declared in row or nested metas. It drops single relations
                // that are a nested meta's owner link, then applies the optional filter last.
                if (field.Meta is BGMetaRowContract || field.Meta is BGMetaNestedContract)
                {
                    if (!(field is BGFieldRelationSingleContract fieldR) || !BGMetaNested.IsNestedRelation(fieldR))
                    {
                        if (filter == null || filter(field))
                            res.Add(field);
                    }
                }
            }

            return res;
        }

        /// <summary>
        /// If the parent view already shows a reverse-relation table, its TopMetaId is kept so
        /// pointers still refer to where the chain started; otherwise the entity's own meta starts
        /// it.
        /// </summary>
        public static BGTableEntities GetRelationTable(BGAbstractRelationI relation, BGEntity entity, BGViewWithDelegate parentView)
        {
            var topMetaId = entity.Meta.Id;
            if (parentView?.Delegate is BGReverseRelationRowTable parentRow)
                topMetaId = parentRow.TopMetaId;
            else if (parentView?.Delegate is BGReverseRelationNestedTable parentNested)
                topMetaId = parentNested.TopMetaId;

            var context = new BGEntityViewContext(BGEntityViewContext.ModeEnum.Table, parentView: parentView);
            var parentEntities = parentView?.Delegate as BGTableEntities;
            // With a table as parent, the new table reuses its window and viewport size provider.
            // MarkDataDirty makes the next draw refilter the data.
            BGTableEntities tableEntities = GetTable(relation, entity, parentEntities, topMetaId, context, parentEntities?.Window);
            tableEntities.ViewportSizeProvider = parentEntities == null ? null : parentEntities.ViewportSizeProvider;
            tableEntities.MarkDataDirty();

            tableEntities.AssignToContext();

            return tableEntities;
        }

        private static BGTableEntities GetTable(BGAbstractRelationI relation, BGEntity entity, BGTableEntities parentTable, BGId topMetaId, BGEntityViewContext context, EditorWindow window)
        {
            var field = (BGField) relation;

            // Row metas get a row table and nested metas a nested table; any other meta throws.
            switch (field.Meta)
            {
                case BGMetaRowContract _:
                    return new BGReverseRelationRowTable(topMetaId, relation, context, entity, parentTable, window);
                case BGMetaNestedContract _:
                    return new BGReverseRelationNestedTable(topMetaId, relation, context, entity, parentTable, window);
                default:
                    throw new Exception("Unsupported meta " + field.Meta.GetType().FullName);
            }
        }

        #endregion
    }
}
