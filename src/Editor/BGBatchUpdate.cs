/*
 * Provides an editor window that writes one value into the same field of many rows of the table
 * open in the active table view. On each GUI pass the window finds that table, lets the user pick
 * a non-nested field, and edits a value in a one-row scratch copy of that field. It then offers
 * four targets: all rows, filtered rows, visible rows or selected rows. The chosen rows receive
 * the scratch value through the field's cell copy, skipping cells blocked by repository
 * protection, and one change notification follows. The window subscribes to selection changes so
 * that it repaints whenever the selection moves.
 */
using System;
using System.Collections.Generic;
using BansheeGz.BGDatabase;
using UnityEditor;
using UnityEditor.Callbacks;
using UnityEngine;

namespace BansheeGz.BGDatabase.Editor
{
    //-------------------------------------------------------
    //Batch updates
    //-------------------------------------------------------
    public class BGBatchUpdateWindow : EditorWindow
    {
        //-------------------------------------------------------
        // Window
        //-------------------------------------------------------
        public static void OpenBatchUpdateWindow()
        {
            // The field and its scratch copy start cleared, so the window opens with no field
            // chosen and the value row shows an error until a field is picked.
            var window = CreateInstance<BGBatchUpdateWindow>();
            window.field = null;
            window.fieldDelegate = null;

            window.titleContent = new GUIContent(BGDBLoc.BatchUpdateWindowTitle);
            window.Show();
        }

        private void OnGUI()
        {
            BGEditorUtility.WindowLayout(BGDBLoc.BatchUpdateWindowTitle, Gui);
        }

        private void Gui()
        {
            BGEditorUtility.HelpBox(BGDBLoc.BatchUpdateWindowHeader, MessageType.Info);
            var errorMessage = (string) null;
            // The table is looked up anew on every GUI pass, so switching the active table view
            // retargets the window without reopening it.
            var table = BGEntitySelection.RetrieveFromActiveTable(ref errorMessage, SelectionChanged);
            if (errorMessage == null) Gui(table);
            else ShowError(errorMessage);

            // The floating confirmation effect is kept only while Process reports it is still
            // running, then dropped.
            if (effect != null && !effect.Process()) effect = null;
        }

        /// <summary>
        /// Unsubscribes from whatever table is active at close time; a subscription made on a table
        /// that is no longer active is not removed here.
        /// </summary>
        private void OnDestroy()
        {
            var errorMessage = (string) null;
            var table = BGEntitySelection.RetrieveFromActiveTable(ref errorMessage, SelectionChanged);
            if (table?.EntitySelection != null) table.EntitySelection.SelectionChanged -= SelectionChanged;
        }

        private void Gui(BGTableEntities table)
        {
            var tableEntitySelection = table?.EntitySelection;
            if (tableEntitySelection == null)
            {
                ShowError(BGDBLoc.BatchUpdateWindowNotSelected);
                return;
            }

            // Gui runs every frame, so removing the handler before adding it keeps exactly one
            // subscription on this selection instead of one per frame.
            tableEntitySelection.SelectionChanged -= SelectionChanged;
            tableEntitySelection.SelectionChanged += SelectionChanged;

            BGMetaEntity meta;
            // A deleted table counts as no table, which also wipes the chosen field so a stale
            // field is never edited.
            if (tableEntitySelection.Meta == null || tableEntitySelection.Meta.IsDeleted)
                meta                                                                             = null;
            else meta                                                                            = tableEntitySelection.Meta;
            if (meta == null)
                {field = null; fieldDelegate                                                     = null; fieldManager = null; ShowError(BGDBLoc.BatchUpdateWindowNoMeta); return;}
            
            // A field from another table is dropped when the selection moves to a different table,
            // forcing a new pick.
            if (field != null && field.MetaId != meta.Id) {field = null; fieldDelegate = null; fieldManager              = null;}

            float windowWidth;
            bool  valid;
            
            windowWidth = position.width;
            using (BGUsingEditor.LabelWidth(140))
            {
                using (BGUsingEditor.DisableGUI(true)) EditorGUILayout.TextField(BGDBLoc.BatchUpdateTable, meta.Name, BGStyle.Editor_textField);
                BGEditorUtility.Horizontal(() =>
                {
                  BGEditorUtility.Label(BGDBLoc.BatchUpdateFieldLabel,140);

                  if (GUILayout.Button(field == null ? BGDBLoc.BatchUpdateSelectField : field.Name, field == null
                          ? BGStyle.ButtonError
                          : BGStyle.Button))
                  {
                      // The picker starts at the current field when there is one and lists only
                      // fields that are not nested and not excluded from batch updates.
                      var listView = new BGFieldListView(meta, field == null
                          ? null
                          : new BGDBField.FieldPath(field),
                          f => !(f is BGFieldNested) && !BGLocalizationEditorUglyHacks.ExcludedFromBatchUpdate(f));
                      listView.OnSelect = t =>
                      {
                          // Choosing nothing clears the field; FieldChanged then rebuilds or
                          // clears the scratch copy and its manager before the list is refreshed.
                          field = t == null ? null : t.TargetField;
                          FieldChanged();
                          
                          listView.Refresh();
                      };
                      BGPopup.Popup(BGDBLoc.FieldList, 400, 500, popup => listView.Gui(popup));
                  }
                });

                // The value editor and all update buttons need both a field and a manager for its
                // scratch copy.
                valid = field != null && fieldManager != null;
                BGEditorUtility.Horizontal(() =>
                {
                    BGEditorUtility.Label(BGDBLoc.FieldValue, 140);
                    
                    if (!valid) OneLineError(BGDBLoc.BatchUpdateValueNotSelected);
                    else
                    {
                        // The editor gets what remains after the 140 pixel label and a 20 pixel
                        // margin, never under 100: a 400 wide window gives 240, a 200 wide window
                        // gives 100.
                        var width = Mathf.Max(100, windowWidth - 140 - 20);
                        // Edits row 0 of the scratch table, so typing here changes no real data
                        // until an update button copies it out.
                        fieldManager.Edit(new BGEntityViewContext(BGEntityViewContext.ModeEnum.Editor), fieldDelegate,
                            fieldDelegate.Meta.GetEntity(0),
                            new BGFieldViewContext(width, BGEditorUtility.MinRowHeight, 0, 1));
                    }
                });
                GUILayout.FlexibleSpace();
                BGEditorUtility.Horizontal(() =>
                {
                    // Each button is disabled with no valid field or with zero target rows, and
                    // its caption shows the row count.
                    using (BGUsingEditor.DisableGUI(!valid || meta.CountEntities == 0))
                    {
                        if (BGEditorUtility.Button(BGDBLoc.BatchUpdateAll + meta.CountEntities + BGDBLoc.BatchUpdateAll2))
                        {
                            // The row list is built only after the user confirms, so it reflects
                            // the table at that moment.
                            BGEditorUtility.Confirm(BGDBLoc.BatchUpdateAllWarning1 + meta.CountEntities + BGDBLoc.BatchUpdateAllWarning2, () => UpdateRows(meta.EntitiesToList()));
                        }
                    }

                    // Filtered rows come from the table's cached provider; visible rows come from
                    // GetEntities.
                    var filtered = table.CachedEntityProvider();
                    using (BGUsingEditor.DisableGUI(!valid || filtered.Count == 0))
                    {
                        if (BGEditorUtility.Button(BGDBLoc.BatchUpdateFiltered + filtered.Count + BGDBLoc.BatchUpdateAll2))
                        {
                            BGEditorUtility.Confirm(BGDBLoc.BatchUpdateFilteredWarning1 + filtered.Count + BGDBLoc.BatchUpdateAllWarning2, () => UpdateRows(filtered));
                        }
                    }

                    var visible = table.GetEntities();
                    using (BGUsingEditor.DisableGUI(!valid || visible.Count == 0))
                    {
                        if (BGEditorUtility.Button(BGDBLoc.BatchUpdateVisible + visible.Count + BGDBLoc.BatchUpdateAll2))
                        {
                            BGEditorUtility.Confirm(BGDBLoc.BatchUpdateVisibleWarning1 + visible.Count + BGDBLoc.BatchUpdateAllWarning2, () => UpdateRows(visible));
                        }
                    }

                    using (BGUsingEditor.DisableGUI(!valid || tableEntitySelection.Count == 0))
                    {
                        if (BGEditorUtility.Button(BGDBLoc.BatchUpdateSelection + tableEntitySelection.Count +
                                                   BGDBLoc.BatchUpdateAll2))
                        {
                            // Unlike the other three targets, updating the selection asks for no
                            // confirmation.
                            UpdateRows(tableEntitySelection.EntitiesToList());
                        }
                    }
                });
            }
        }

        //-------------------------------------------------------
        // Help methods
        //-------------------------------------------------------
        private void UpdateRows(List<BGEntity> entities)
        {
            // A null or empty list returns before the effect starts, so nothing is shown or
            // changed.
            if (entities == null || entities.Count == 0) return;
            
            effect = new BGEditorUtility.EditorFloatingEffect(this, BGDBLoc.BatchUpdateEffect, 0.3f);
            // The floating label appears 21 pixels above the mouse position of the click.
            effect.Start(Event.current.mousePosition - new Vector2(0,21));
            
            var repoProtection = BGAddonManagerModding.RepoProtection;
            // One request is reused for all rows: the source is always scratch row 0, and only the
            // target index changes per row.
            var request = new BGCopyCellRequest {FromField = fieldDelegate, FromEntityIndex = 0};
            entities.ForEach(entity =>
            {
                // A cell whose edit is disabled by repository protection is silently skipped while
                // the remaining rows are still updated.
                if (repoProtection != null && repoProtection.IsEditDisabled(entity.MetaId, field.Id, entity.Id)) return;
                
                request.ToEntityIndex = entity.Index;
                field.CopyValue(request);
            });
            // Change notification and dirty marking of keys and indexes happen once, after all
            // rows are written.
            BGEditorUtility.FireAnyChangeAndMarkDirtyKeysAndIndexes(field.Meta.Repo);
        }

        private void SelectionChanged()
        {
            Repaint();
        }

        private void OneLineError(string message)
        {
            GUILayout.Label(message, BGStyle.Attention);
        }

        /// <summary>
        /// Builds a throwaway repository with one table named like the field's table and a single
        /// row, so the value can be edited without touching the real database.
        /// </summary>
        private void FieldChanged()
        {
            if (field == null)
            {
                fieldManager = null;
                return;
            }

            var repo = new BGRepo();
            var meta = new BGMetaRow(repo, field.Meta.Name);
            meta.NewEntity();

            // A name field maps onto the scratch table's own name field; any other field is cloned
            // into the scratch table.
            fieldDelegate = field is BGFieldEntityNameContract
                ? meta.NameField
                : field.CloneTo(meta, false); 
            // For relation fields, the related table or tables are cloned into the scratch
            // repository, restricted to name fields by the predicate, so the relation editor has
            // targets to pick from.
            switch (field)
            {
                case BGRelationI i:
                    i.RelatedMeta.CloneTo(repo, null, f => f is BGFieldEntityNameContract, true);
                    break;
                case BGManyTablesRelationI i1:
                {
                    foreach (var m in i1.RelatedMetas) m.CloneTo(repo, null, f => f is BGFieldEntityNameContract, true);
                    break;
                }
            }

            // The manager is chosen by the scratch field's runtime type, so the value editor
            // matches the field kind.
            fieldManager = BGFieldManagerA.GetManager(fieldDelegate.GetType(), true);
        }

        private void ShowError(string message)
        {
            BGEditorUtility.HelpBox(message, MessageType.Error);
        }

        /// <summary>
        /// The field chosen in the real table, its scratch copy and the manager that edits that
        /// copy are set or cleared together.
        /// </summary>
        private BGEditorUtility.EditorFloatingEffect effect;
        private BGFieldManagerA fieldManager;
        private BGField fieldDelegate;
        private BGField field;
    }
}
