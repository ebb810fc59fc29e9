/*
 * Editor window that copies the values of one field into another field of the same table, row by
 * row. Each GUI pass it resolves the active table view through BGEntitySelection, reattaches a
 * repaint handler to its selection, and clears chosen fields that belong to another table or were
 * deleted. The user picks a source field and then a target field from popups, with targets limited
 * by IsCompatible. Three buttons copy for all rows or the visible rows after a confirmation, or
 * for the selected rows at once. CopyValues writes each row's source value into the same row's
 * target and then fires a change. OnDestroy detaches the handler.
 */
using System;
using System.Collections.Generic;
using UnityEditor;
using UnityEngine;

namespace BansheeGz.BGDatabase.Editor {
    public class BGBatchCopyWindow : EditorWindow {
        public static void OpenBatchCopyWindow() {
            var window = CreateInstance<BGBatchCopyWindow>();
            window.titleContent = new GUIContent(BGResource.Batch_copy());
            window.Show();
        }


        /// <summary>
        /// Floating "done" message, advanced on each GUI pass until Process returns false.
        /// </summary>
        BGEditorUtility.EditorFloatingEffect effect;

        /// <summary>
        /// Kept between GUI passes and checked again on each pass against the current table.
        /// </summary>
        BGField fromField;
        BGField toField;

        void OnGUI() {
            BGEditorUtility.WindowLayout(BGResource.Batch_copy(), Gui);
        }

        void Gui() {
            BGEditorUtility.HelpBox(BGResource.Batch_copy_helpbox(), MessageType.Info);
            string error = null;
            // Errors come back through the ref argument; when one is set, only the error is shown.
            var table = BGEntitySelection.RetrieveFromActiveTable(ref error, SelectionChanged);
            if (error != null) ShowError(error);
            else Gui(table);

            if (effect != null && !effect.Process()) effect = null;
        }

        void OnDestroy() {
            string error = null;
            // Looks the table up again only to detach the handler added in Gui.
            var table = BGEntitySelection.RetrieveFromActiveTable(ref error, SelectionChanged);
            if (table?.EntitySelection != null)
                table.EntitySelection.SelectionChanged -= SelectionChanged;
        }


        void Gui(BGTableEntities table) {
            var entitySelection = table?.EntitySelection;

            if (entitySelection == null) {
                ShowError(BGResource.Batch_update_no_table());
                return;
            }

            // Remove, then add, so the handler stays attached once even though this runs on every
            // pass.
            entitySelection.SelectionChanged -= SelectionChanged;
            entitySelection.SelectionChanged += SelectionChanged;

            // A deleted table counts as no table.
            var meta = entitySelection.Meta == null || entitySelection.Meta.IsDeleted
                ? null
                : entitySelection.Meta;

            if (meta == null) {
                fromField = toField = null;
                ShowError(BGResource.Batch_copy_meta_not_selected());
                return;
            }

            // Drop a source field from another table, e.g. after the active table changed, or one
            // that was deleted.
            if (fromField != null)
                if (fromField.MetaId != meta.Id ||
                    fromField.IsDeleted)
                    fromField = null;

            if (toField != null)
                if (toField.MetaId != meta.Id ||
                    toField.IsDeleted)
                    toField = null;

            using (BGUsingEditor.LabelWidth(140)) {
                using (BGUsingEditor.DisableGUI(true)) {
                    EditorGUILayout.TextField(BGResource.Table(), meta.Name, BGStyle.Editor_textField);
                }

                //select from field
                BGEditorUtility.Horizontal(() => {
                    BGEditorUtility.Label(BGResource.Batch_copy_from(), 140);

                    if (GUILayout.Button(fromField == null ? BGResource.Filter_field_button() : fromField.Name,
                        fromField == null ? BGStyle.ButtonError : BGStyle.Button)) {
                        // Source candidates exclude nested fields and fields the localization
                        // check excludes from batch updates.
                        var listView = new BGSelectableListView<BGDBField.FieldPath>(meta,
                            fromField == null ? null : new BGDBField.FieldPath(fromField),
                            field => !(field is BGFieldNested) &&
                                     !BGLocalizationEditorUglyHacks.ExcludedFromBatchUpdate(field));
                        listView.OnSelect = path => {
                            // A new or cleared source can make the chosen target incompatible, so
                            // the target is dropped in that case.
                            fromField = path == null ? null : path.TargetField;
                            //repair: toField
                            if (toField != null) {
                                if (fromField == null || !IsCompatible(fromField, toField))
                                    toField = null;
                            }

                            listView.Shutdown();
                        };

                        BGPopup.Popup(BGResource.Select(), 400, 500, popup => { listView.OnGui(popup); });
                    }
                });

                //select to field
                BGEditorUtility.Horizontal(() => {
                    BGEditorUtility.Label(BGResource.Batch_copy_to(), 140);
                    // The target picker stays hidden until a source is chosen, since candidates
                    // depend on it.
                    if (fromField == null) {
                        OneLineError(BGResource.Batch_copy_from_field_not_selected());
                        return;
                    }

                    if (GUILayout.Button(toField == null ? BGResource.Filter_field_button() : toField.Name,
                        toField == null ? BGStyle.ButtonError : BGStyle.Button)) {
                        //open select popup
                        var listView = new BGSelectableListView<BGDBField.FieldPath>(meta,
                            toField == null ? null : new BGDBField.FieldPath(toField),
                            f => !(f is BGFieldNested) &&
                                 !BGLocalizationEditorUglyHacks.ExcludedFromBatchUpdate(f) &&
                                 IsCompatible(fromField, f) &&
                                 string.IsNullOrEmpty(f.Addon) &&
                                 (!f.System || f is BGFieldEntityNameContract) &&
                                 !ReferenceEquals(f, fromField));
                        listView.OnSelect = path => {
                            toField = path == null ? null : path.TargetField;
                            listView.Shutdown();
                        };

                        BGPopup.Popup(BGResource.Select(), 400, 500, popup => { listView.OnGui(popup); });
                    }
                });


                GUILayout.FlexibleSpace();

                BGEditorUtility.Horizontal(() => {
                    // copy buttons
                    var compatible = fromField != null && toField != null && IsCompatible(fromField, toField);


                    //entire table button 
                    using (BGUsingEditor.DisableGUI(!compatible || meta.CountEntities == 0))
                        if (BGEditorUtility.Button(
                            BGResource.Batch_copy_button() + table.EntitySelection.Meta.CountEntities +
                            BGResource.Batch_copy_entities_suffix())) {
                            BGEditorUtility.Confirm(
                                BGResource.Batch_copy_confirm() + table.EntitySelection.Meta.CountEntities +
                                BGResource.Batch_copy_confirm_end(), () => CopyValues(entitySelection.Meta.EntitiesToList()));
                        }

                    // visible entities button 
                    var visibleEntities = table.GetEntities();
                    using (BGUsingEditor.DisableGUI(!compatible || visibleEntities.Count == 0))
                        if (BGEditorUtility.Button(BGResource.Batch_copy_visible_button() + visibleEntities.Count +
                                                   BGResource.Batch_copy_entities_suffix())) {
                            BGEditorUtility.Confirm(
                                BGResource.Batch_copy_visible_confirm() + visibleEntities.Count +
                                BGResource.Batch_copy_confirm_end(), () => CopyValues(visibleEntities));
                        }

                    // selected button
                    using (BGUsingEditor.DisableGUI(!compatible || entitySelection.Count == 0))
                        if (BGEditorUtility.Button(
                            BGResource.Batch_copy_selected_button() + entitySelection.Count + BGResource.Batch_copy_entities_suffix())) {
                            // Selected rows are copied at once, without a confirmation.
                            CopyValues(entitySelection.EntitiesToList());
                        }
                });
            }
        }


        /// <summary>
        /// Same field type requires identical configuration strings. Across types, only entity name
        /// to string or text, and string to entity name, are allowed; string to text, for instance,
        /// is rejected.
        /// </summary>
        static bool IsCompatible(BGField fromField, BGField toField) {
            if (fromField == null || toField == null) return false;

            //if same type,they must have same config
            if (BGReplacementUtils.AreFieldTypesEqual(fromField, toField))
                return fromField.ConfigToString() == toField.ConfigToString();

            //EntityName -> string
            if (fromField is BGFieldEntityNameContract &&
                toField is BGFieldStringContract or BGFieldTextContract)
                return true;

            //string -> EntityName
            return fromField is BGFieldStringContract && toField is BGFieldEntityNameContract;
        }

        /// <summary>
        /// A null or empty list does nothing, not even the effect. The effect starts 21 px above
        /// the mouse.
        /// </summary>
        void CopyValues(List<BGEntity> entities) {
            if (entities == null || entities.Count == 0) return;
            
            effect = new BGEditorUtility.EditorFloatingEffect(this, BGResource.Batch_copy_done(), 0.3f);
            effect.Start(Event.current.mousePosition - new Vector2(0, 21));


            var repoProtection = BGAddonManagerModding.RepoProtection;
            
            // One request object is reused; only the row indexes change per entity, and source and
            // target rows are always the same row.
            var request = new BGCopyCellRequest {FromField = fromField};
            entities.ForEach(entity => {
                // skip locked fields
                if (repoProtection != null && repoProtection.IsEditDisabled(entity.MetaId, toField.Id, entity.Id)) return;
                
                request.FromEntityIndex = entity.Index;
                request.ToEntityIndex = entity.Index;
                toField.CopyValue(request);
            });
            
            // One change notification after all rows, not one per row.
            BGEditorUtility.FireAnyChangeAndMarkDirtyKeysAndIndexes(toField.Meta.Repo);
        }

        void SelectionChanged() {
            Repaint();
        }


        void OneLineError(string message) {
            GUILayout.Label(message, BGStyle.Attention);
        }

        void ShowError(string message) {
            BGEditorUtility.HelpBox(message, MessageType.Error);
        }
    }
}
