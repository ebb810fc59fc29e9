/*
 * Draws an editor panel for a BGMergeSettingsMeta. The panel has a merge-mode popup, three toggles
 * and a warning, then a tree of entities and their fields. In the tree, each entity can be added
 * to or removed from the settings, and each field can be checked on or off. The toggles and tree
 * are greyed out while the mode is Override, and the tree is also greyed out while settings.HasAny
 * is false. Every edit writes straight into the settings object given to the constructor, and the
 * tree reads that same object on each draw to choose cell styles and controls.
 */
using BansheeGz.BGDatabase.Backstage;
using UnityEditor;
using UnityEngine;

namespace BansheeGz.BGDatabase.Editor
{
    /// <summary>
    /// Merge settings UI
    /// </summary>
    public class BGMergeSettingsMetaEditor
    {
        private readonly BGMergeSettingsMeta settings;
        private readonly MyEntities entities;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="settings">What we edit</param>
        public BGMergeSettingsMetaEditor(BGMergeSettingsMeta settings)
        {
            this.settings = settings;
            // The tree is built with IncludeFields, so field rows appear alongside entity rows,
            // and ItemUi handles both kinds of row.
            entities = new MyEntities(settings, new BGTreeViewMeta.TreeConfig {IncludeFields = true});

            // Scrolling is turned off, so the tree lays out at full height inside the outer
            // vertical pane.
            entities.UseScrollView = false;
        }

        /// <summary>
        /// Display
        /// </summary>
        public void Gui()
        {
            BGEditorUtility.Vertical(BGStyle.Pane, GuiInternal);
        }

        private void GuiInternal()
        {
            // Labels are widened to 200 for every control in this block, and the previous width is
            // restored when the scope is disposed.
            using (BGUsingEditor.LabelWidth(200))
            {
                settings.Mode = (BGMergeModeEnum)EditorGUILayout.EnumPopup(BGMessage.MergeModeLabel.Text(), settings.Mode, BGStyle.Editor_MiniPopup);

                // Controls inside this scope stay visible but cannot be edited while the mode is
                // Override.
                using (BGUsingEditor.DisableGUI(settings.Mode == BGMergeModeEnum.Override))
                {
                    settings.AddMissing = EditorGUILayout.Toggle(BGMessage.AddMissingLabel.Text(), settings.AddMissing, BGStyle.Editor_Toggle);
                    settings.RemoveOrphaned = EditorGUILayout.Toggle(BGMessage.RemoveOrphanedLabel.Text(), settings.RemoveOrphaned, BGStyle.Editor_Toggle);
                    settings.UpdateMatching = EditorGUILayout.Toggle(BGMessage.UpdateMatchingLabel.Text(), settings.UpdateMatching, BGStyle.Editor_Toggle);
                    BGEditorUtility.HelpBox(BGMessage.Merge_HelpBox.Text(), MessageType.Warning);

                    // This scope is nested inside the Override one, so the tree is inert under
                    // Override and also while HasAny is false; each scope restores GUI.enabled
                    // only as it exits.
                    using (BGUsingEditor.DisableGUI(!settings.HasAny))
                    {
                        entities.Gui();
                    }
                }

            }
        }

        /// <summary>
        /// Tree rows show whether each entity or field takes part in the merge, and offer buttons
        /// or toggles to change that.
        /// </summary>
        private class MyEntities : BGTreeViewMeta
        {
            private readonly BGMergeSettingsMeta settings;
            private GUIContent includeMissingLabel;
            private GUIContent removeTextLabel;
            private GUIContent fieldIncludedLabel;
            private GUIContent includedLabel;

            public MyEntities(BGMergeSettingsMeta settings, TreeConfig config) : base(config)
            {
                this.settings = settings;
            }

            protected override void ItemUi(BGMetaObject obj, GUIStyle guiStyle, bool isCurrent)
            {
                // Each label is passed to BGEditorUtility.Assign with a factory, and the
                // GUIContent is kept in a field between draws.
                BGEditorUtility.Assign(ref includeMissingLabel, () => new GUIContent(BGMessage.Merge_IncludeFields_Label.Text(), BGMessage.Merge_IncludeFields_Tooltip.Text()));
                BGEditorUtility.Assign(ref removeTextLabel, () => new GUIContent(BGMessage.Merge_RemoveMeta_Label.Text(), BGMessage.Merge_RemoveMeta_Tooltip.Text()));

                BGEditorUtility.Assign(ref fieldIncludedLabel, () => new GUIContent(BGMessage.Merge_FieldIncluded_Label.Text(), BGMessage.Merge_FieldIncluded_Tooltip.Text()));
                BGEditorUtility.Assign(ref includedLabel, () => new GUIContent(BGMessage.Merge_FieldIncluded_Label.Text(), BGMessage.Merge_MetaIncluded.Text()));

                var noIncludeStyle = BGStyle.Cell;
                var includeStyle = BGStyle.CellIncluded;

                // Rows are either entities or fields; anything that is not a BGMetaEntity is cast
                // to BGField below, so any other BGMetaObject type would throw
                // InvalidCastException.
                var entity = obj as BGMetaEntity;
                if (entity != null)
                {
                    // The entity label uses the CellIncluded style when IsMetaIncluded returns
                    // true for its id, and the plain Cell style otherwise.
                    var needBoldStyle = settings.IsMetaIncluded(entity.Id) ? includeStyle : noIncludeStyle;
                    GUILayout.Label(BGMessage.Prefix_Entity.Text() + entity.DisplayName + BGMessage.NameDelimiter.Text() + entity.Name, needBoldStyle, GUILayout.ExpandWidth(true));


                    // An entity with its own settings entry gets an Included toggle and a remove
                    // button; an entity without one gets a single button that creates the entry.
                    if (settings.Has(entity.Id))
                    {
                        var metaSettings = settings.GetSettings(entity.Id);
                        // The toggle result is assigned on every draw, so the entry's Included
                        // flag follows the checkbox directly.
                        metaSettings.Included = GUILayout.Toggle(metaSettings.Included, includedLabel, BGStyle.CellToggle, GUILayout.Height(21));

                        if (GUILayout.Button(removeTextLabel, BGStyle.CellButton, GUILayout.Width(160)))
                        {
                            settings.Remove(entity.Id);
                            // ExitGUI aborts the rest of this GUI pass by throwing Unity's
                            // ExitGUIException, so no further rows are laid out against the
                            // settings that were just changed.
                            GUIUtility.ExitGUI();
                        }
                    }
                    else
                    {
                        if (GUILayout.Button(includeMissingLabel, BGStyle.CellButton, GUILayout.Width(160)))
                        {
                            // After Ensure adds an entry for this entity, the next draw shows it
                            // with the toggle and remove button instead of this button.
                            settings.Ensure(entity.Id);
                            GUIUtility.ExitGUI();
                        }


                    }

                }
                else
                {
                    var field = (BGField)obj;
                    var noInclude = settings.IsFieldIncluded(field);
                    // The field label is styled as included when IsFieldIncluded returns true for
                    // the field.
                    var needBoldStyle = noInclude ? includeStyle : noIncludeStyle;
                    GUILayout.Label(BGMessage.Prefix_Field.Text() + field.DisplayName + BGMessage.NameDelimiter.Text() + obj.Name, needBoldStyle, GUILayout.ExpandWidth(true));

                    // Field toggles appear only when the owning entity has a settings entry;
                    // otherwise the row shows just the label.
                    if (settings.Has(field.MetaId))
                    {
                        var metaSettings = settings.GetSettings(field.Meta.Id);
                        var currentValue = metaSettings.HasField(field.Id);
                        var newValue = GUILayout.Toggle(currentValue, fieldIncludedLabel, BGStyle.CellToggle, GUILayout.Width(100), GUILayout.Height(21));
                        // The field set changes only when the checkbox changes: checking adds the
                        // field id, unchecking removes it, and the GUI pass ends right after.
                        if (newValue != currentValue)
                        {
                            if (newValue) metaSettings.AddField(field.Id);
                            else metaSettings.RemoveField(field.Id);
                            GUIUtility.ExitGUI();
                        }
                    }

                }



            }
        }
    }

}
