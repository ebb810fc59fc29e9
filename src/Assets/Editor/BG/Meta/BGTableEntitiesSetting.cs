/*
 * Draws the settings button of an entity table and the menu and popup it opens for hidden columns,
 * column order, pinned columns and saved column presets. The three filter objects are created once
 * per meta in the constructor, and each of them forwards its OnChange to the caller's onChange.
 * The active preset is kept in BGSettingsEditor.Model as an index: -1 means the built-in preset
 * and 0 or more selects a saved one. The menu and the popup's preset row change that index or the
 * preset list, then call BGSettingsEditor.FireChange and onChange.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BansheeGz.BGDatabase;
using UnityEditor;
using UnityEngine;

namespace BansheeGz.BGDatabase.Editor
{
    public class BGTableEntitiesSetting
    {
        public const int PopupHeight = 500;

        /// <summary>
        /// Tabbed view over the three filters; the tab order matches the Options indices that Gui
        /// relabels.
        /// </summary>
        private class SettingsView : BGTabbedViewCompact
        {
            private readonly BGHiddenFieldsFilter hiddenFields;
            private readonly BGEntityColumnOrder columnOrder;
            private readonly BGPinnedColumnFilter pinnedColumnFilter;

            public SettingsView(BGHiddenFieldsFilter hiddenFields, BGEntityColumnOrder columnOrder, BGPinnedColumnFilter pinnedColumnFilter) : base(
                new[]
                {
                    BGEditorI18n.BGTableEntitiesSetting_HiddenColumns,
                    BGEditorI18n.BGTableEntitiesSetting_ColumnOrder,
                    BGEditorI18n.BGTableEntitiesSetting_PinnedColumns
                }, new BGView[]
                {
                    new BGView.DefaultView((Action) (() => { hiddenFields.Gui(); })),
                    new BGView.DefaultView((Action) (() => { columnOrder.Gui(); })),
                    new BGView.DefaultView((Action) (() => { pinnedColumnFilter.Gui(); })),
                })
            {
                this.hiddenFields = hiddenFields;
                this.columnOrder = columnOrder;
                this.pinnedColumnFilter = pinnedColumnFilter;

                ExpandHeight = true;
            }

            public override void Gui()
            {
                // The titles are rebuilt on every draw so each ON/OFF suffix follows the filter's
                // current On value.
                Options[0].text = BGEditorI18n.BGTableEntitiesSetting_HiddenColumns +
                                  (hiddenFields.On
                                      ? BGEditorI18n.BGTableEntitiesSetting_ON
                                      : BGEditorI18n.BGTableEntitiesSetting_OFF);
                Options[1].text = BGEditorI18n.BGTableEntitiesSetting_ColumnOrder +
                                  (columnOrder.On
                                      ? BGEditorI18n.BGTableEntitiesSetting_ON
                                      : BGEditorI18n.BGTableEntitiesSetting_OFF);
                Options[2].text = BGEditorI18n.BGTableEntitiesSetting_PinnedColumns +
                                  (pinnedColumnFilter.On
                                      ? BGEditorI18n.BGTableEntitiesSetting_ON
                                      : BGEditorI18n.BGTableEntitiesSetting_OFF);

                base.Gui();
            }
        }


        private readonly BGMetaEntity meta;
        private readonly BGHiddenFieldsFilter hiddenFields;
        private readonly BGEntityColumnOrder columnOrder;
        private readonly BGPinnedColumnFilter pinnedColumnFilter;
        private readonly System.Action onChange;
        private GUIContent label;

        public BGEntityColumnOrder ColumnOrder => columnOrder;

        public BGTableEntitiesSetting(BGMetaEntity meta, System.Action onChange)
        {
            this.meta = meta;
            this.onChange = onChange;
            this.hiddenFields = new BGHiddenFieldsFilter(meta);
            hiddenFields.OnChange += onChange;
            columnOrder = new BGEntityColumnOrder(meta);
            columnOrder.OnChange += onChange;
            pinnedColumnFilter = new BGPinnedColumnFilter(meta);
            pinnedColumnFilter.OnChange+= onChange;
        }


        public void Gui()
        {
            // A missing hidden-field list counts as zero, which picks the cached plain label and
            // normal style.
            var hidden = BGSettingsEditor.Model.GetHiddenFieldsList(meta.Id)?.Count ?? 0;
            BGEditorUtility.Assign(ref label,
                () => new GUIContent(BGEditorI18n.BGTableEntitiesSetting_EditColumnsFilter,
                    BGEditorI18n.BGTableEntitiesSetting_ConfigureHiddenColumns));


            // With hidden fields present, a new content carrying the hidden count in its tooltip
            // is built on each draw and the red style is used.
            if (!GUILayout.Button(
                hidden == 0
                    ? label
                    : new GUIContent(BGEditorI18n.BGTableEntitiesSetting_EditColumnsFilter,
                        BGEditorI18n.BGTableEntitiesSetting_HideCount + hidden + BGEditorI18n.BGTableEntitiesSetting_Hide),
                hidden == 0 ? BGStyle.Settings : BGStyle.SettingsRed))
            {
                return;
            }

            // The mouse position is turned into a screen point now, because the popup opens later
            // from a menu callback when Event.current no longer holds this click.
            Vector2? position = GUIUtility.GUIToScreenPoint(Event.current.mousePosition);

            var menu = new GenericMenu();
            menu.AddItem(new GUIContent(BGEditorI18n.BGTableEntitiesSetting_BuiltInPresets), false,
                () =>
                {
                    var settingsView = new SettingsView(hiddenFields, columnOrder, pinnedColumnFilter);


                    BGPopup.Popup(BGEditorI18n.BGTableEntitiesSetting_Filter, 460, PopupHeight, popup =>
                    {
                        ColumnPreset();
                        settingsView.Gui();
                    }, null, () => position.Value);
                });

            menu.AddSeparator(BGEditorI18n.BGTableEntitiesSetting_EditColumnsFilter);

            menu.AddDisabledItem(new GUIContent(BGEditorI18n.BGTableEntitiesSetting_Saved));
            // -1 marks the built-in preset as active, so its item is shown checked and disabled.
            var current = BGSettingsEditor.Model.GetActiveColumnPreset(meta.Id);
            if (current == -1)
            {
                menu.AddDisabledItem(new GUIContent(BGEditorI18n.BGTableEntitiesSetting_BuildInPreset), true);
            }
            else
            {
                menu.AddItem(new GUIContent(BGEditorI18n.BGTableEntitiesSetting_BuildInPreset), false, () =>
                {
                    BGSettingsEditor.Model.SetActiveColumnPreset(meta.Id, -1);
                    onChange?.Invoke();
                    BGSettingsEditor.FireChange();
                });
            }


            // Menu positions use the de-duplicated names, and position i matches preset index i
            // for the active-index check below.
            var columnPresetNames = GetColumnPresetNames();
            if (!BGUtil.IsEmpty(columnPresetNames))
            {
                for (var i = 0; i < columnPresetNames.Count; i++)
                {
                    var name = columnPresetNames[i];
                    if (i == current)
                    {
                        menu.AddDisabledItem(new GUIContent(name), true);
                        continue;
                    }

                    // C# for loops share one variable across iterations, so the callback needs
                    // this copy or every item would activate the final value of i.
                    var i1 = i;
                    menu.AddItem(new GUIContent(name), false, () =>
                    {
                        BGSettingsEditor.Model.SetActiveColumnPreset(meta.Id, i1);
                        onChange?.Invoke();
                        BGSettingsEditor.FireChange();
                    });
                }
            }

            menu.ShowAsContext();
        }

        /// <summary>
        /// Returns the stored names with duplicates made unique for display; a null or empty result
        /// is returned unchanged.
        /// </summary>
        private List<string> GetColumnPresetNames()
        {
            var names = BGSettingsEditor.Model.GetColumnPresetNames(meta.Id);
            if (BGUtil.IsEmpty(names))
            {
                return names;
            }

            // The built-in preset's label is seeded first, so a saved preset with that name is
            // shown with a suffix as well.
            var set = new HashSet<string>(new[] {BGEditorI18n.BGTableEntitiesSetting_BuildInPreset});
            for (var i = 0; i < names.Count; i++)
            {
                var name = names[i];

                var n = name;
                var index = 0;
                while (set.Contains(name))
                {
                    // Suffixes start at 0: names [A, A, A] become A, A0, A1; a name that already
                    // ends in a taken suffix keeps counting upward.
                    name = n + index++;
                    if (index > 10000)
                    {
                        // Gives up after more than 10000 tries on one name instead of looping on.
                        throw new System.Exception(BGEditorI18n.BGTableEntitiesSetting_TooManyPresets);
                    }
                }

                set.Add(name);

                // Only renamed entries are written back into the list returned by the model.
                if (index > 0)
                {
                    names[i] = name;
                }
            }

            return names;
        }

        private void ColumnPreset()
        {
            BGEditorUtility.Horizontal(() =>
            {
                if (BGEditorUtility.Button(
                    new GUIContent(BGEditorI18n.BGTableEntitiesSetting_AddColumnSettings,
                        BGEditorI18n.BGEntityColumnPreset_StoreSettingsTooltip), 40))
                {
                    // The value returned by AddColumnPreset is used as the key for renaming the
                    // new preset to the Preset label plus that value and for making it active.
                    var name = BGSettingsEditor.Model.AddColumnPreset(meta.Id);
                    BGSettingsEditor.Model.RenameColumnPreset(meta.Id, name,
                        BGEditorI18n.BGTableEntitiesSetting_Preset + name);
                    BGSettingsEditor.Model.SetActiveColumnPreset(meta.Id, name);
                    BGSettingsEditor.FireChange();
                    onChange?.Invoke();
                }

                using (BGUsingEditor.LabelWidth(50))
                {
                    var presets = GetColumnPresetNames();

                    // The popup has one more entry than there are presets: slot 0 is the built-in
                    // preset, slot i is saved preset i-1.
                    var size = presets == null ? 1 : presets.Count + 1;
                    var options = new string[size];
                    options[0] = BGEditorI18n.BGTableEntitiesSetting_BuildInPreset;
                    for (var i = 1; i < size; i++)
                    {
                        options[i] = presets[i - 1];
                    }

                    // Shifts the stored index by one so -1 (built-in) lands on slot 0; the
                    // selection callback below subtracts the one again.
                    var current = BGSettingsEditor.Model.GetActiveColumnPreset(meta.Id) + 1;


                    BGEditorUtility.Popup(BGEditorI18n.BGTableEntitiesSetting_ColumnSettings, current, options, i =>
                    {
                        BGSettingsEditor.Model.SetActiveColumnPreset(meta.Id, i - 1);
                        BGSettingsEditor.FireChange();
                        onChange?.Invoke();
                    });
                    // Renaming and deleting are disabled for the built-in preset (slot 0), which
                    // has no stored entry.
                    using (BGUsingEditor.DisableGUI(current == 0))
                    {
                        // The field shows the raw stored name rather than the de-duplicated label,
                        // so a rename edits what is actually saved.
                        BGEditorUtility.TextField(BGEditorI18n.BGPopupColumnsFilter_Name,
                            current == 0
                                ? BGEditorI18n.BGTableEntitiesSetting_BuildInPreset
                                : BGSettingsEditor.Model.GetColumnPresetNames(meta.Id)[current - 1], name =>
                            {
                                BGSettingsEditor.Model.RenameColumnPreset(meta.Id, current - 1, name);
                                BGSettingsEditor.FireChange();
                            });

                        if (BGEditorUtility.Button(
                            new GUIContent(BGEditorI18n.BGPopupColumnsFilter_Delete,
                                BGEditorI18n.BGTableEntitiesSetting_DeleteCurrent), 50))
                        {
                            BGSettingsEditor.Model.RemoveColumnPreset(meta.Id, current - 1);
                            // If the deleted preset was the last one, the previous index becomes
                            // active: with [A,B] and B active, current is 2, one name remains and
                            // 1 <= 1, so A (index 0) is chosen; deleting the only preset gives -1,
                            // the built-in one. Otherwise the active index stays, now pointing at
                            // the preset that followed.
                            if (BGSettingsEditor.Model.GetColumnPresetNames(meta.Id).Count <= current - 1)
                            {
                                BGSettingsEditor.Model.SetActiveColumnPreset(meta.Id, current - 2);
                            }

                            BGSettingsEditor.FireChange();
                            onChange?.Invoke();
                        }
                    }
                }
            });
        }
    }
}
