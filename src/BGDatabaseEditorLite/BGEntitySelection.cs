/*
 * Draws the toolbar for the rows selected in one entity table of the database editor, and runs the
 * moves, duplicates, deletes and bulk selection changes that toolbar offers. Selected rows are
 * held as ids and turned back into entities through Meta whenever they are used, so an id whose
 * entity is gone is skipped. Edits to the data raise DataChanged, while selection edits go through
 * the inherited selection event. Update prunes stale ids, and RetrieveFromActiveTable finds the
 * entity table shown in the open repository window.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEditor;
using UnityEngine;

namespace BansheeGz.BGDatabase.Editor
{
    /// <summary>
    /// Selection toolbar bound to a single meta; `selected` holds ids, not entity references.
    /// </summary>
    public class BGEntitySelection : BGTableSelection
    {
        /// <summary>
        /// Raised after entities are moved, duplicated or deleted, never for selection-only
        /// changes.
        /// </summary>
        public event Action DataChanged;

        /// <summary>
        /// Labels built once in the constructor so they are not allocated on every GUI pass.
        /// </summary>
        private readonly GUIContent selectedLabel, up, down, duplicate, delete, deselect;

        public BGMetaEntity Meta { get; }

        public BGEntitySelection(BGMetaEntity meta)
        {
            Meta = meta;

            selectedLabel = new GUIContent(BGRepoI18n.selected, BGRepoI18n.selected_t);
            // The button texts stay empty and only tooltips are set; the visible icons come from
            // the button styles passed in Gui.
            up = new GUIContent(BGRepoI18n.empty, BGRepoI18n.up_t);
            down = new GUIContent(BGRepoI18n.empty, BGRepoI18n.down_t);
            duplicate = new GUIContent(BGRepoI18n.empty, BGRepoI18n.duplicate_t);
            delete = new GUIContent(BGRepoI18n.empty, BGRepoI18n.delete_t);
            deselect = new GUIContent(BGRepoI18n.empty, BGRepoI18n.deselect_t);
        }

        /// <summary>
        /// Immediate-mode GUI call, run on every editor repaint; actions fire on the pass where a
        /// button reports a click.
        /// </summary>
        public void Gui(BGTableEntities tableEntities)
        {

            GUILayout.Label(selectedLabel, BGStyle.Editor_label);

            GUILayout.Label(selected.Count.ToString() ?? BGRepoI18n.empty, BGStyle.Editor_label);

            var opts = BGEditorUtility.OptionsToolBarButton;

            // With nothing selected, every action in this block is disabled, but deselect below
            // stays usable.
            using (BGUsingEditor.DisableGUI(selected.Count == 0))
            {
                if (GUILayout.Button(up, BGStyle.ButtonMoveUp, opts)) Up();
                if (GUILayout.Button(down, BGStyle.ButtonMoveDown, opts)) Down();
                
                // Entities that the meta manages itself may not be duplicated or deleted from
                // here, so those two buttons get an extra disable on top of the empty-selection
                // one.
                using (BGUsingEditor.DisableGUI(Meta.IsManagingItsOwnEntities))
                    if (GUILayout.Button(duplicate, BGStyle.ButtonCopy, opts)) Duplicate();
                
                using (BGUsingEditor.DisableGUI(Meta.IsManagingItsOwnEntities))
                    if (GUILayout.Button(delete, BGStyle.ButtonDeleteNB, opts)) DeleteConfirm();
            }

            if (GUILayout.Button(deselect, BGStyle.ButtonDeselect, opts))
            {
                // Builds three nested scopes for the popup: every entity of the meta, the entities
                // the table currently reports, and the entities that pass the table's filters.
                var allEntities = Meta.EntitiesToList();

                var selectedEntities = EntitiesToList();

                var activeEntities = tableEntities.GetEntities();

                // The shown list starts from the entity filter's result when that filter is on,
                // else from a copy of all entities, so the filters below never touch the meta's
                // own list.
                var shownEntities = tableEntities.FilterEnabled
                    ? tableEntities.EntityFilter.Entities
                    : new List<BGEntity>(allEntities);

                // Text filter, table filter and delta filter are applied in this order.
                shownEntities = tableEntities.TextFilter.Filter(shownEntities);
                tableEntities.Filter(shownEntities);
                tableEntities.EntityDeltaFilter.Filter(shownEntities);

                // All counts and lists are computed once here, at click time. The popup lambda
                // runs later on each repaint and reads these snapshots, so its numbers don't
                // follow edits made while it is open.
                var totalEntitiesCount = allEntities.Count;

                // Example: 10 entities with 3 selected gives notSelected of 7, and the first
                // select button reads 10 over 7.
                var notSelected = allEntities.Except(selectedEntities).ToList();
                var notSelectedCount = notSelected.Count;

                var activeEntitiesCount = activeEntities.Count;
                var activeNotSelected = activeEntities.Except(selectedEntities).ToList();
                var activeNotSelectedCount = activeNotSelected.Count;

                var shownEntitiesCount = shownEntities.Count;
                var shownNotSelected = shownEntities.Except(selectedEntities).ToList();
                var shownNotSelectedCount = shownNotSelected.Count;

                var allSelected = selectedEntities.ToList();
                var allSelectedCount = allSelected.Count;

                var activeSelected = selectedEntities.Intersect(activeEntities).ToList();
                var activeSelectedCount = activeSelected.Count;

                var shownSelected = selectedEntities.Intersect(shownEntities).ToList();
                var shownSelectedCount = shownSelected.Count;

                // The popup offers a full clear, then one select and one unselect button for each
                // scope; every button closes the popup after acting.
                BGPopup.Popup(BGRepoI18n.t_Popup_SelectionHandling, 500, 150, bgPopup =>
                        BGEditorUtility.UniformStyle(() =>
                        {
                            BGEditorUtility.Horizontal(BGStyle.Pane, () =>
                            {
                                // Shows selected count, unselected count (total minus selected)
                                // and the filtered count.
                                BGEditorUtility.Label(BGRepoI18n.EntitySelection_Info_Overall + selectedEntities.Count + BGRepoI18n.total +
                                                      (totalEntitiesCount - selectedEntities.Count) +
                                                      BGRepoI18n.not_filtered + shownEntitiesCount);
                                GUILayout.FlexibleSpace();
                                if (BGEditorUtility.Button(BGRepoI18n.deselect_all, 60))
                                {
                                    selected.Clear();
                                    FireSelectionChangedEvent();
                                    bgPopup.Close();
                                }
                            });

                            BGEditorUtility.TabPanel(BGRepoI18n.EntitySelection_tab_display, () =>
                                BGEditorUtility.Horizontal(() =>
                                {
                                    // Each button is disabled when its scope has nothing to add,
                                    // which keeps a click from turning into a no-op.
                                    using (BGUsingEditor.DisableGUI(notSelectedCount == 0))
                                        if (BGEditorUtility.Button(BGRepoI18n.EntitySelection_Select_displayed + totalEntitiesCount +
                                                                   BGRepoI18n.over + notSelectedCount + BGRepoI18n.Entities_to_selection,
                                            0))
                                        {
                                            Select(notSelected);
                                            bgPopup.Close();
                                        }

                                    using (BGUsingEditor.DisableGUI(activeNotSelectedCount == 0))
                                        if (BGEditorUtility.Button(
                                            BGRepoI18n.EntitySelection_Select_displayed_all +
                                            activeEntitiesCount +
                                            BGRepoI18n.over + activeNotSelectedCount + BGRepoI18n.Entities_to_selection, 0))
                                        {
                                            Select(activeNotSelected);
                                            bgPopup.Close();
                                        }

                                    using (BGUsingEditor.DisableGUI(shownNotSelectedCount == 0))
                                        if (BGEditorUtility.Button(
                                            BGRepoI18n.EntitySelection_Select_displayed_by_text +
                                            shownEntitiesCount +
                                            BGRepoI18n.over +
                                            shownNotSelectedCount +
                                            BGRepoI18n.Entities_to_selection, 0))
                                        {
                                            Select(shownNotSelected);
                                            bgPopup.Close();
                                        }
                                }));

                            BGEditorUtility.TabPanel(BGRepoI18n.EntitySelection_tab_others,
                                () => BGEditorUtility.Horizontal(() =>
                                {
                                    // Unselect buttons use the selected/scope intersections, so
                                    // only ids inside that scope leave the selection.
                                    using (BGUsingEditor.DisableGUI(allSelectedCount == 0))
                                        if (BGEditorUtility.Button(
                                            BGRepoI18n.EntitySelection_Remove_Displayed_by_selection + totalEntitiesCount +
                                            BGRepoI18n.from_selection +
                                            allSelectedCount +
                                            BGRepoI18n.Entities_to_selection, 0))
                                        {
                                            Unselect(allSelected);
                                            bgPopup.Close();
                                        }

                                    using (BGUsingEditor.DisableGUI(activeSelectedCount == 0))
                                        if (BGEditorUtility.Button(
                                            BGRepoI18n.EntitySelection_RemoveSelection_Displayed_by_filter + activeEntitiesCount +
                                            BGRepoI18n.from_selection + activeSelectedCount + BGRepoI18n.Entities_to_selection,
                                            0))
                                        {
                                            Unselect(activeSelected);
                                            bgPopup.Close();
                                        }

                                    using (BGUsingEditor.DisableGUI(shownSelectedCount == 0))
                                        if (BGEditorUtility.Button(
                                            BGRepoI18n.EntitySelection_RemoveSelection_Displayed_by_text +
                                            shownEntitiesCount +
                                            BGRepoI18n.from_selection + shownSelectedCount +
                                            BGRepoI18n.Entities_to_selection, 0))
                                        {
                                            Unselect(shownSelected);
                                            bgPopup.Close();
                                        }
                                }));
                        }), null, null, null);
            }

        }

        /// <summary>
        /// Adds each entity through the inherited Add; the event it raises, if any, is left to that
        /// method.
        /// </summary>
        private void Select(ICollection<BGEntity> entities)
        {
            foreach (var entity in entities) Add(entity);
        }

        private void Unselect(ICollection<BGEntity> entities)
        {
            foreach (var entity in entities) Remove(entity);
        }

        /// <summary>
        /// Asks before deleting the selected entities that may be deleted.
        /// </summary>
        private void DeleteConfirm()
        {
            var entities = DeleteDup(true);
            // The guard has to end the method when there is nothing to delete, since the confirm
            // text below reads entities.Count.
            BGEditorUtility.ExitOkIf(entities == null || entities.Count == 0, BGRepoI18n.Error_EntitySelection_NothingToDelete);

            BGEditorUtility.Confirm(
                BGRepoI18n.Entities_delete_ask + entities.Count + BGRepoI18n.units, () =>
                {
                    // Selection is cleared before the delete so no id points at a removed entity
                    // when the two events fire, data first and then selection.
                    selected.Clear();
                    Meta.DeleteEntities(entities);
                    FireDataChanged();
                    FireSelectionChangedEvent();
                });
        }

        /// <summary>
        /// Resolves selected ids to entities for either action. With deleteChecks true, for
        /// deletion, entities whose delete is blocked by the protection addon are skipped one by
        /// one. With deleteChecks false, for duplication, the whole meta is rejected when adding is
        /// blocked. Returns null, not an empty set, when nothing qualifies or nothing is selected.
        /// </summary>
        private HashSet<BGEntity> DeleteDup(bool deleteChecks)
        {
            if (selected.Count == 0) return null;

            var modding = BGAddonManagerModding.RepoProtection;
            if (!deleteChecks && modding != null && modding.IsAddDisabled(Meta.Id))
                return null;

            HashSet<BGEntity> result = null;
            // Ids with no matching entity are skipped, and the set is created only once the first
            // entity qualifies.
            foreach (var id in selected)
            {
                var entity = Meta.GetEntity(id);
                if (entity == null) continue;

                if (deleteChecks && modding != null && modding.IsDeleteDisabled(entity.MetaId, entity.Id)) continue;
                (result = result ?? new HashSet<BGEntity>()).Add(entity);
            }

            return result;
        }

        /// <summary>
        /// Duplicates every qualifying selected entity after confirmation; the selection itself is
        /// left unchanged.
        /// </summary>
        private void Duplicate()
        {
            var entities = DeleteDup(false);

            // Relies on ExitOkIf leaving the method when the set is null or empty, because
            // entities.Count is read right after.
            BGEditorUtility.ExitOkIf(entities == null || entities.Count == 0,
                BGRepoI18n.Error_EntitySelection_NothingToDuplicate);

            BGEditorUtility.Confirm(
                BGRepoI18n.Entities_duplicate_ask + entities.Count + BGRepoI18n.units, () =>
                {
                    foreach (var entity in entities)
                    {
                        entity.Duplicate();
                    }

                    FireDataChanged();
                });
        }

        private void Up()
        {
            // Move is handed the meta's lookup, count and swap callbacks; DataChanged fires only
            // when Move reports that something moved.
            if (!Move(true, GetIndexable, EntityCount, Swap)) return;
            FireDataChanged();
        }

        private void Down()
        {
            if (!Move(false, GetIndexable, EntityCount, Swap)) return;
            FireDataChanged();
        }

        /// <summary>
        /// Drops ids whose entities no longer exist in Meta, for example after a delete made
        /// elsewhere.
        /// </summary>
        public void Update()
        {
            // Stale ids are gathered first and removed afterwards so the collection is not changed
            // while it is being enumerated.
            List<BGId> toDelete = null;
            foreach (var id in selected)
            {
                if (Meta.HasEntity(id)) continue;
                (toDelete = toDelete ?? new List<BGId>()).Add(id);
            }

            // Nothing stale means no event, so a call that finds nothing to remove raises no
            // event.
            if (toDelete == null) return;

            foreach (var id in toDelete)
            {
                selected.Remove(id);
            }

            FireSelectionChangedEvent();
        }

        private void FireDataChanged()
        {
            DataChanged?.Invoke();
        }

        /// <summary>
        /// Runs the action on each selected entity that still exists, in the selection's
        /// enumeration order.
        /// </summary>
        public void ForEachSelectedEntity(Action<BGEntity> action)
        {
            foreach (var id in selected)
            {
                var entity = Meta.GetEntity(id);
                if (entity == null) continue;
                action(entity);
            }
        }

        /// <summary>
        /// Returns the entity table shown in the open repository window, or null with error set to
        /// the first failed check: window closed, no tabbed view, a tab other than index 0, no
        /// entity table on the right pane, or a table without a selection.
        /// </summary>
        public static BGTableEntities RetrieveFromActiveTable(ref string error, Action SelectionChanged)
        {
            // Cleared on entry so callers can tell success from a stale message left by an earlier
            // call.
            error = null;
            if (!BGRepoWindow.Active)
            {
                error = BGRepoI18n.Error_EntitySelection_RepoClosed;
                return null;
            }

            var instance = BGRepoWindow.Instance;
            if (instance == null || instance.TabbedView == null)
            {
                error = BGRepoI18n.Error_EntitySelection_tabbedView;
                return null;
            }

            if (instance.TabbedView.SelectedTab != 0)
            {
                error = BGRepoI18n.Error_EntitySelection_TabDatabase;
                return null;
            }

            // The database pane is split, with the meta list or tree on the left and the entity
            // table on the right.
            var splitPane = instance.TabbedView.PaneDatabase;

            var entityTable = splitPane.RightView?.Delegate as BGTableEntities;

            //no active table
            if (entityTable == null)
            {
                error = BGRepoI18n.Error_EntitySelection_NotShowingEntitiesTable;
                return null;
            }

            //listen for meta selection
            var metaView = splitPane.LeftView?.Delegate as BGListViewMeta;
            if (metaView != null)
            {
                // Unsubscribing before subscribing keeps repeated calls from attaching the same
                // handler twice.
                metaView.SelectionChanged -= SelectionChanged;
                metaView.SelectionChanged += SelectionChanged;
            }
            else
            {
                // The left view may be a tree instead of a list; both raise SelectionChanged, so
                // either one is hooked.
                var treeView = splitPane.LeftView?.Delegate as BGTreeViewDb<BGMetaEntity>;
                if (treeView != null)
                {
                    treeView.SelectionChanged -= SelectionChanged;
                    treeView.SelectionChanged += SelectionChanged;
                }
            }

            //no selection
            if (entityTable.EntitySelection == null)
            {
                error = BGRepoI18n.Error_EntitySelection_NoSelectionOnEntitiesTable;
                return null;
            }

            return entityTable;
        }

        /// <summary>
        /// Builds a fresh list of the selected entities that still exist; missing ids are left out,
        /// so the count can be below selected.Count.
        /// </summary>
        public List<BGEntity> EntitiesToList()
        {
            var res = new List<BGEntity>();
            foreach (var id in selected)
            {
                var entity = Meta.GetEntity(id);
                if (entity != null) res.Add(entity);
            }

            return res;
        }

        /// <summary>
        /// Adapters that let the inherited Move read positions, the entity count and swaps from
        /// this meta's entity list.
        /// </summary>
        private BGIndexableI GetIndexable(BGId id) => Meta.GetEntity(id);

        private int EntityCount() => Meta.CountEntities;
        private void Swap(int index1, int index2) => Meta.SwapEntities(index1, index2);
    }
}
