/*
 * Draws the Unity editor panel for a BGMergeSettingsEntity and writes every edit straight back
 * into that settings object. Gui draws HeaderUi either bare or inside a tab panel, depending on
 * HideHeader. HeaderUi lays out the controller-type row, the mode popup, the default
 * add/remove/update toggles and then the nested MergeTreeView, greying out the last two when the
 * mode is Replace. MergeTreeView draws one row per table and per field, so the user can add tables
 * to the merge or remove them, set per-table flags and pick included fields. Each change that
 * alters the tree's structure ends the GUI pass with GUIUtility.ExitGUI, and the Validate button
 * builds a text report on the named controller type.
 */
using System;
using BansheeGz.BGDatabase;
using UnityEditor;
using UnityEngine;
using Environment = System.Environment;

namespace BansheeGz.BGDatabase.Editor
{
    /// <summary>
    /// Owns one settings object and one tree view built from it in the constructor; both fields are
    /// readonly, so editing a different settings object needs a new editor instance.
    /// </summary>
    public class BGMergeSettingsEntityEditor
    {
        private readonly BGMergeSettingsEntity settings;
        /// <summary>
        /// Holds the MergeTreeView despite its name; it is exposed through TreeView.
        /// </summary>
        private readonly MergeTreeView meta;

        public BGMergeSettingsEntity Settings
        {
            get { return settings; }
        }

        internal MergeTreeView TreeView
        {
            get { return meta; }
        }

        public bool HideHeader;
        /// <summary>
        /// Only when true does the Validate report add the save/load addon version check, which
        /// builds a version provider against BGRepo.I.
        /// </summary>
        public bool CheckSaveLoadAddonVersionController;

        /// <summary>
        /// Either filter may be null, and a null filter rejects nothing; both filters are passed
        /// unchanged to the tree view.
        /// </summary>
        public BGMergeSettingsEntityEditor(BGMergeSettingsEntity settings,
            Predicate<BGMetaEntity> metaFilter = null, Predicate<BGField> fieldFilter = null)
        {
            this.settings = settings;

            // The tree always includes field rows under each table, and its own scroll view is
            // off, so it scrolls with whatever layout hosts this editor.
            var meta = new MergeTreeView(settings, metaFilter, fieldFilter,
                new BGTreeViewMeta.TreeConfig {IncludeFields = true});
            meta.UseScrollView = false;
            this.meta = meta;
        }

        public void Gui()
        {
            // With HideHeader set, the same header contents are drawn without the surrounding tab
            // panel.
            if (HideHeader)
            {
                HeaderUi();
                return;
            }

            BGEditorUtility.TabPanel(Errors.BGMergeSettingsEntityEditor.DefaultUi, HeaderUi);
        }

        private void HeaderUi()
        {
            using (BGUsingEditor.LabelWidth(200))
            {
                BGEditorUtility.Horizontal(HeaderHorizontalUi);

                // The popup result is cast back and stored on every GUI pass, so the settings
                // object always holds what the popup shows.
                settings.Mode = (BGMergeModeEnum) EditorGUILayout.EnumPopup(
                    Errors.BGMergeSettingsEntityEditor.AutoLoadLabel, settings.Mode, BGStyle.Editor_MiniPopup);
                // In Replace mode the default toggles and the whole tree are still drawn but
                // disabled, so their stored values cannot be changed while that mode is chosen.
                using (BGUsingEditor.DisableGUI(settings.Mode == BGMergeModeEnum.Replace))
                {
                    BGEditorUtility.Horizontal(DefaultValuesHorizontalUi);

                    meta.Gui();
                }
            }
        }


        /// <summary>
        /// Builds a multi-line report and passes it to BGEditorUtility.ShowInfo; it runs only when
        /// the Validate button in the header row is pressed.
        /// </summary>
        private void ValidationUi()
        {
            string report;

            //additional receivers
            Type receiver;
            // A blank or whitespace name skips the lookup; a non-blank name that BGUtil.GetType
            // cannot resolve leaves receiver null, which selects the not-found line below.
            if (string.IsNullOrWhiteSpace(settings.ControllerType)) receiver = null;
            else receiver = BGUtil.GetType(settings.ControllerType);
            if (string.IsNullOrWhiteSpace(settings.ControllerType))
                report = Errors.BGMergeSettingsEntityEditor.ReportLine2;
            else if (receiver == null)
                report = Errors.BGMergeSettingsEntityEditor.ReportLine3(settings.ControllerType);
            else
                report = Errors.BGMergeSettingsEntityEditor.ReportLine4;

            var intefaces = new[]
            {
                typeof(BGMergeSettingsEntity.IMergeReceiver), typeof(BGMergeSettingsEntity.IAddMissingReceiver),
                typeof(BGMergeSettingsEntity.IRemoveOrphanedReceiver),
                typeof(BGMergeSettingsEntity.IUpdateMatchingReceiver),
                typeof(BGMergeSettingsEntity.IUpdateMatchingFieldReceiver),
                typeof(BGMergeSettingsEntity.ISaveLoadAddonSavedEntityFilter),
                typeof(BGMergeSettingsEntity.ICopyValueProcessor)
            };
            for (var i = 0; i < intefaces.Length; i++)
            {
                var intefaceType = intefaces[i];
                report += Environment.NewLine + i + Errors.BGMergeSettingsEntityEditor.ReportItemProvides +
                          intefaceType.Name + ": ";
                if (receiver != null && intefaceType.IsAssignableFrom(receiver)) report += Errors.Common.OK;
                else report += Errors.Common.No;
            }

            //savedVersionController
            if (CheckSaveLoadAddonVersionController)
            {
                // Two line breaks separate the version check from the interface list.
                report += Environment.NewLine;
                report += Environment.NewLine;
                report += Errors.BGMergeSettingsEntityEditor.ReportEntityVersion;

                var provider = new BGSaveLoadAddonVersionHandler.VersionProvider(BGRepo.I);
                var error = provider.Error;
                // A provider error takes precedence; the settings check runs only when there is no
                // error, and providers are counted only when both checks pass.
                if (error != null) report += Errors.Common.Error + error;
                else if (!provider.AreSettingsOk(settings))
                    report += Errors.BGMergeSettingsEntityEditor.ReportEntityVersionSettings;
                else
                {
                    var providers =
                        BGSaveLoadAddonVersionHandler.GetProviders(BGRepo.I, settings);
                    report += $"{Errors.Common.OK} {providers.Count} {Errors.BGMergeSettingsEntityEditor.ReportFound}";
                }
            }

            BGEditorUtility.ShowInfo(report, true);
        }

        /// <summary>
        /// Runs inside a horizontal group; the typed controller name is stored on every pass, so
        /// Validate always checks the text currently in the field.
        /// </summary>
        private void HeaderHorizontalUi()
        {
            settings.ControllerType = EditorGUILayout.TextField(
                new GUIContent(Errors.BGMergeSettingsEntityEditor.ControllerLabel,
                    Errors.BGMergeSettingsEntityEditor.ControllerTooltip), settings.ControllerType,
                BGStyle.Editor_textField);

            if (BGEditorUtility.Button(Errors.BGMergeSettingsEntityEditor.Validate, 110))
            {
                ValidationUi();
            }
        }

        /// <summary>
        /// Edits the settings-level add, remove and update defaults in one row with 8-pixel gaps,
        /// and FlexibleSpace keeps them packed to the left.
        /// </summary>
        private void DefaultValuesHorizontalUi()
        {
            BGEditorUtility.Label(Errors.BGMergeSettingsEntityEditor.DefaultValues, 200);

            settings.AddMissing = GUILayout.Toggle(settings.AddMissing,Errors.BGMergeSettingsEntityEditor.DefaultAdd,
                BGStyle.Editor_Toggle);
            GUILayout.Space(8);
            settings.RemoveOrphaned = GUILayout.Toggle(settings.RemoveOrphaned, Errors.BGMergeSettingsEntityEditor.DefaultRemove,
                BGStyle.Editor_Toggle);
            GUILayout.Space(8);
            settings.UpdateMatching = GUILayout.Toggle(settings.UpdateMatching, Errors.BGMergeSettingsEntityEditor.DefaultUpdate,
                BGStyle.Editor_Toggle);

            GUILayout.FlexibleSpace();
        }


        /// <summary>
        /// A BGTreeViewMeta whose rows are drawn by ItemUi and whose header gains expand-all and
        /// collapse-all buttons; it shares the outer editor's settings object and edits it
        /// directly.
        /// </summary>
        internal class MergeTreeView : BGTreeViewMeta
        {
            private readonly BGMergeSettingsEntity settings;

            private readonly Predicate<BGMetaEntity> metaFilter;
            private readonly Predicate<BGField> fieldFilter;

            /// <summary>
            /// Labels with tooltips, filled in ItemUi through BGEditorUtility.Assign with factories
            /// built from the Errors strings.
            /// </summary>
            private GUIContent guiTitleAdd, guiTitleRemove, guiTitleUpdate, guiAddToMerge, guiRemoveFromMerge, guiIncluded,
                guiUseIncludedFields;

            public MergeTreeView(BGMergeSettingsEntity settings, Predicate<BGMetaEntity> metaFilter,
                Predicate<BGField> fieldFilter, TreeConfig treeConfig) :
                base(treeConfig)
            {
                this.settings = settings;
                this.metaFilter = metaFilter;
                this.fieldFilter = fieldFilter;

                // Pointing CustomHeader at CustomHeaderUi lets the base tree view draw the
                // expand/collapse header.
                CustomHeader = CustomHeaderUi;
            }


            /// <summary>
            /// Draws one tree row. A table row is a BGMetaEntity, and any other row is cast to
            /// BGField. Rows rejected by a filter show only a label, while other rows show controls
            /// that depend on whether the table is already in the merge settings.
            /// </summary>
            protected override void ItemUi(BGMetaObject obj, GUIStyle guiStyle, bool isCurrent)
            {
                BGEditorUtility.Assign(ref guiTitleAdd, () => new GUIContent(Errors.BGMergeSettingsEntityEditor.InnerAdd,
                    Errors.BGMergeSettingsEntityEditor.InnerAddTooltip));
                BGEditorUtility.Assign(ref guiTitleRemove,
                    () => new GUIContent(Errors.BGMergeSettingsEntityEditor.InnerRemove,
                        Errors.BGMergeSettingsEntityEditor.InnerRemoveTooltip));
                BGEditorUtility.Assign(ref guiTitleUpdate,
                    () => new GUIContent(Errors.BGMergeSettingsEntityEditor.InnerUpdate,
                        Errors.BGMergeSettingsEntityEditor.InnerUpdateTooltip));
                BGEditorUtility.Assign(ref guiAddToMerge,
                    () => new GUIContent(Errors.BGMergeSettingsEntityEditor.ItemAdd,
                        Errors.BGMergeSettingsEntityEditor.ItemAddTooltip));
                BGEditorUtility.Assign(ref guiRemoveFromMerge,
                    () => new GUIContent(Errors.BGMergeSettingsEntityEditor.ItemRemove,
                        Errors.BGMergeSettingsEntityEditor.ItemRemoveTooltip));
                BGEditorUtility.Assign(ref guiIncluded,
                    () => new GUIContent(Errors.BGMergeSettingsEntityEditor.ItemUpdateField,
                        Errors.BGMergeSettingsEntityEditor.ItemUpdateFieldTooltip));
                BGEditorUtility.Assign(ref guiUseIncludedFields, () => new GUIContent(
                    Errors.BGMergeSettingsEntityEditor.ItemLimitFields,
                    Errors.BGMergeSettingsEntityEditor.ItemLimitFieldsTooltip));

                var guiCell = BGStyle.Cell;
                var guiCellLb = BGStyle.CellLB;
                var guiCellIncluded = BGStyle.CellIncluded;
                var guiCellToggleLb = BGStyle.CellToggleLB;

//merge meta
                var meta = obj as BGMetaEntity;
                if (meta != null)
                {
                    //exclude?
                    var differentDb = metaFilter != null && !metaFilter(meta);
                    var guiStHere = !differentDb && settings.IsMetaIncluded(meta.Id) ? guiCellIncluded : guiCellLb;


                    GUILayout.Label($"{Errors.Common.IndentSmall}{meta.DisplayName} {Errors.Common.Colon} {meta.Name}",
                        guiStHere, GUILayout.ExpandWidth(true), GUILayout.Height(BGEditorUtility.MinRowHeight));

                    if (differentDb)
                    {
                        GUILayout.Label(Errors.Common.DifferentDatabase, guiStHere, BGEditorUtility.MinRowHeightOption);
                    }
                    else if (settings.Has(meta.Id))
                    {
                        // For a table already in the settings, three toggles bind its per-table
                        // add, remove and update flags.
                        var metaSettings = settings.GetSettings(meta.Id);

                        metaSettings.AddMissing = GUILayout.Toggle(metaSettings.AddMissing, guiTitleAdd, guiCellToggleLb,
                            GUILayout.Height(BGEditorUtility.MinRowHeight));
                        metaSettings.RemoveOrphaned = GUILayout.Toggle(metaSettings.RemoveOrphaned, guiTitleRemove,
                            guiCellToggleLb, GUILayout.Height(BGEditorUtility.MinRowHeight));
                        metaSettings.UpdateMatching = GUILayout.Toggle(metaSettings.UpdateMatching, guiTitleUpdate,
                            guiCellToggleLb, GUILayout.Height(BGEditorUtility.MinRowHeight));

                        // The included-fields toggle is disabled whenever IsUpdatingMatching is
                        // false for this table, so it can only be changed while matching rows are
                        // updated.
                        using (BGUsingEditor.DisableGUI(!settings.IsUpdatingMatching(meta.Id)))
                        {
                            metaSettings.UseIncludedFields = GUILayout.Toggle(metaSettings.UseIncludedFields,
                                guiUseIncludedFields, guiCellToggleLb, GUILayout.Height(BGEditorUtility.MinRowHeight));
                        }

                        if (GUILayout.Button(guiRemoveFromMerge, BGStyle.CellButton,
                            GUILayout.Width(160), GUILayout.Height(BGEditorUtility.MinRowHeight)))
                        {
                            settings.Remove(meta.Id);
                            // ExitGUI aborts the rest of this GUI pass right after the removal, so
                            // no further controls are drawn for the entry that was just removed.
                            GUIUtility.ExitGUI();
                        }
                    }
                    else if (GUILayout.Button(guiAddToMerge, BGStyle.CellButton, GUILayout.Width(160),
                        GUILayout.Height(BGEditorUtility.MinRowHeight)))
                    {
                        // Adding creates the table's settings entry and, as with removal, ends the
                        // GUI pass at once so the row is redrawn with its new controls.
                        settings.Ensure(meta.Id, false);
                        GUIUtility.ExitGUI();
                    }
                }
                else
                {
//merge fields
                    bool different = false;
                    // Every row that is not a table is assumed to be a field; any other object
                    // would make this cast throw InvalidCastException.
                    var field = (BGField) obj;

                    // The field is rejected either when its table fails the meta filter or when
                    // the field filter rejects it; different is set only in the second case, so
                    // the label can tell the two apart. Example: if the table passes but
                    // fieldFilter rejects the field, different becomes true and the
                    // different-field text is shown.
                    var differentDb = metaFilter != null && !metaFilter(field.Meta);
                    if (!differentDb)
                    {
                        bool differentField = fieldFilter != null && !fieldFilter(field);
                        different = differentField;
                        differentDb = differentField;
                    }

                    var guiStHere = !differentDb && settings.IsFieldIncluded(field) ? guiCellIncluded : guiCell;

                    GUILayout.Label($"{Errors.Common.IndentBig}{field.DisplayName} {Errors.Common.Colon} {obj.Name}",
                        guiStHere, GUILayout.ExpandWidth(true), GUILayout.Height(BGEditorUtility.MinRowHeight));

                    if (differentDb)
                    {
                        GUILayout.Label(different ? Errors.Common.DifferentField : Errors.Common.DifferentDatabase,
                            guiStHere,
                            GUILayout.Height(BGEditorUtility.MinRowHeight));
                    }
                    else if (settings.Has(field.MetaId))
                    {
                        var metaSettings = settings.GetSettings(field.Meta.Id);
                        if (metaSettings.UseIncludedFields)
                        {
                            var included = metaSettings.HasField(field.Id);

                            using (BGUsingEditor.DisableGUI(!settings.IsUpdatingMatching(field.MetaId)))
                            {
                                var includedNew = GUILayout.Toggle(included, guiIncluded, guiCellToggleLb, GUILayout.Width(100),
                                    GUILayout.Height(BGEditorUtility.MinRowHeight));
                                // Comparing with the stored state makes AddField or RemoveField
                                // run only on an actual click, and the pass then exits because the
                                // included set has changed.
                                if (includedNew != included)
                                {
                                    if (includedNew) metaSettings.AddField(field.Id);
                                    else metaSettings.RemoveField(field.Id);
                                    GUIUtility.ExitGUI();
                                }
                            }
                        }
                    }
                }
            }


            private void CustomHeaderUi()
            {
                BGEditorUtility.Horizontal(HeaderHorizontalUi);
            }

            /// <summary>
            /// Both buttons use absolute rects offset from the header label's rect. Expand All sits
            /// at x+5 and is 80 wide, and Collapse All sits at x+90 and is 82 wide. Both are 16
            /// high and 2 below the label's top, so they overlay the label.
            /// </summary>
            private void HeaderHorizontalUi()
            {
                GUILayout.Label(Errors.BGMergeSettingsEntityEditor.DefaultUi, BGStyle.CellHeader);
                var lastRect = GUILayoutUtility.GetLastRect();
                if (GUI.Button(
                    new Rect(lastRect)
                    {
                        x = lastRect.x + 5, width = 80, height = 16, y = lastRect.y + 2
                    }, Errors.Common.ExpandAll, BGStyle.Button))
                {
                    // Only root nodes are changed; nested nodes keep whatever collapsed state they
                    // had.
                    foreach (var child in Roots)
                    {
                        child.Collapsed = false;
                    }

                    GUIUtility.ExitGUI();
                }

                if (GUI.Button(
                    new Rect(lastRect)
                    {
                        x = lastRect.x + 90, width = 82, height = 16, y = lastRect.y + 2
                    }, Errors.Common.CollapseAll, BGStyle.Button))
                {
                    foreach (var child in Roots)
                    {
                        child.Collapsed = true;
                    }

                    GUIUtility.ExitGUI();
                }
            }
        }
    }
}
