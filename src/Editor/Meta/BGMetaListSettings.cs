/*
 * Draws the settings popup for the meta list view. The popup has a filter toggle and a dropdown
 * that picks either the built-in default configuration or one of the named configurations stored
 * in BGSettingsEditor.Model. It also has controls to create, rename and delete configurations, a
 * view-mode selector, and below them the list or tree sub-view. The constructor points both
 * sub-views at the active configuration, and each Gui pass hands them the popup and swaps their
 * Model whenever the active configuration changes. Every edit goes straight into the settings
 * model and is followed by BGSettingsEditor.FireChange and the caller's update callback.
 */
using System;
using UnityEngine;
using UnityEditor;
using layout = BansheeGz.BGDatabase.Editor.BGEditorUtility;

namespace BansheeGz.BGDatabase.Editor
{
    public partial class BGMetaListSettings //config UI for meta list view 
    {
        /// <summary>
        /// Also read by BGMetaSettingsList, which takes two row heights off this value for its
        /// table height.
        /// </summary>
        internal const int width = 600;
        private const int labelWidth = 110;
        /// <summary>
        /// Label for dropdown index 0, which stands for "no active configuration" rather than any
        /// stored entry.
        /// </summary>
        private const string defaultConfig = "Default";

        private readonly BGMetaSettingsList listConfig;
        private readonly BGMetaSettingsTree treeConfig;
        /// <summary>
        /// Callback from the owner, invoked after every change that alters what the meta list view
        /// shows.
        /// </summary>
        private readonly Action update;
        /// <summary>
        /// Two-button selector whose Current index is cast to and from ViewModeEnum (see the List
        /// cast and active.ViewMode below).
        /// </summary>
        private readonly BGButtonGroup groupOrder;


        public BGMetaListSettings(Action update)
        {
            this.update = update;
            // The trailing array gives the two buttons a fixed width of 60 each.
            groupOrder = new BGButtonGroup(new GUIContent(ModelViewMode, ModelViewModeHint),
                labelWidth,
                new[]
                {
                    new GUIContent(CommonList),
                    new GUIContent(CommonDesc),
                }, new[] {60, 60});

            // The active configuration may be null, in which case both sub-views start on the
            // default configuration.
            var model = BGSettingsEditor.Model;
            var activeModel = model.MetaListViewModelActiveModel;
            listConfig = new BGMetaSettingsList(update, activeModel);
            treeConfig = new BGMetaSettingsTree(update, activeModel);
        }


        public void Show(Vector2 mousePos)
        {
            // The lambda captures mousePos, so the popup is positioned from the point where Show
            // was called.
            BGPopup.Popup(CommonSettings, 620, width, Gui, null, () => mousePos);
        }

        private void Gui(BGPopup popup)
        {
            listConfig.Window = popup;
            treeConfig.Popup = popup;
            BGSettingsEditorModel model = BGSettingsEditor.Model;
            layout.Toggle(ModelShowFilter, BGSettingsEditor.Model.ShowMetaListFilter, b =>
            {
                BGSettingsEditor.Model.ShowMetaListFilter = b;
                BGSettingsEditor.FireChange();
                update();
            });

            // Index 0 is the default entry, so stored configuration i appears at index i + 1; for
            // example, active being the third stored entry (i = 2) gives selectedIndex 3, and if
            // active matches none it stays 0.
            int selectedIndex = 0;
            var configs = new System.Collections.Generic.List<string> {defaultConfig};
            var active = model.MetaListViewModelActiveModel;
            for (var i = 0; i < model.MetaListViewModels.Count; i++)
            {
                var each = model.MetaListViewModels[i];
                // Configurations with a null or empty name get a placeholder label instead of a
                // blank entry.
                string s = string.IsNullOrEmpty(each.Name) ? SettingsListConfigNotNamed : each.Name;
                configs.Add(s);
                if (active == each) selectedIndex = i + 1;
            }

            using (BGUsingEditor.LabelWidth(labelWidth))
            {
                layout.Horizontal( () =>
                {
                    var newIndex = EditorGUILayout.Popup(SettingsCurrent, selectedIndex, configs.ToArray(), BGStyle.Editor_MiniPopup);
                    if (selectedIndex != newIndex)
                    {
                        // Index 0 clears the active id and returns both sub-views to the default;
                        // any other index n selects stored entry n - 1.
                        if (newIndex == 0)
                        {
                            model.MetaListViewModelActive = null;
                            listConfig.Model = new BGMetaListModel(null); //default config
                            treeConfig.Model = null; //default config
                        }
                        else
                        {
                            var list = model.MetaListViewModels[newIndex - 1];
                            model.MetaListViewModelActive = list.Id;
                            listConfig.Model = new BGMetaListModel(list);
                            treeConfig.Model = list;
                        }

                        update();
                        BGSettingsEditor.FireChange();
                        layout.ExitGui();
                    }

                    // A new configuration gets a fresh id, is appended (the list is created first
                    // if null), becomes active and is loaded into both sub-views at once.
                    if (layout.Button(SettingsNew, 82))
                    {
                        var config = new BGMetaListViewModel
                        {
                            Id = BGId.NewId.ToString(),
                            Name = SettingsNewConfigName
                        };
                        BGSettingsEditorModel editorModel = model;
                        if (editorModel.MetaListViewModels == null)
                            editorModel.MetaListViewModels =
                                new System.Collections.Generic.List<BGMetaListViewModel>();
                        model.MetaListViewModels.Add(config);
                        model.MetaListViewModelActive = config.Id;
                        listConfig.Model = new BGMetaListModel(config);
                        treeConfig.Model = config;
                        update();
                        BGSettingsEditor.FireChange();
                    }
                });


                // Renaming and deleting only apply to a stored configuration, so these controls
                // are greyed out while the default is active.
                using (BGUsingEditor.DisableGUI(active == null))
                {
                    layout.Horizontal( () =>
                    {
                        // While the default is active the field shows the fixed default name, and
                        // the check below keeps that text from being written anywhere.
                        string newName = EditorGUILayout.TextField(SettingsConfigName, active == null ? defaultConfig : active.Name, BGStyle.Editor_textField);
                        if (active != null && !string.Equals(newName, active.Name))
                        {
                            active.Name = newName;
                            BGSettingsEditor.FireChange();
                        }

                        if (layout.Button(CommonDelete, 80))
                        {
                            var config = model.MetaListViewModelActiveModel;
                            // Deleting the default configuration is refused with a message before
                            // anything is removed.
                            layout.ExitIf(config == null, MetasSettingsRemoveDefault);
                            BGSettingsEditorModel editorModel = model;
                            if (editorModel.MetaListViewModels == null)
                                editorModel.MetaListViewModels =
                                    new System.Collections.Generic.List<BGMetaListViewModel>();
                            // Every entry sharing the active id is removed, and the view then
                            // falls back to the default configuration.
                            model.MetaListViewModels.RemoveAll(each => string.Equals(config.Id, each.Id));
                            model.MetaListViewModelActive = null;
                            listConfig.Model = new BGMetaListModel(null); //default config
                            treeConfig.Model = null; //default config
                            update();
                            BGSettingsEditor.FireChange();
                        }
                    });
                }

                // With the default configuration the order popup can be edited but the view mode
                // is shown fixed to List; a stored configuration instead has its own view mode and
                // no order popup.
                if (active == null)
                {
                    layout.Horizontal( () =>
                    {
                        layout.Label(new GUIContent(ModelMetaOrder, MetaOrderHint), (int) EditorGUIUtility.labelWidth);
                        var newMetaOrder =
                            (BGSettingsEditorModel.MetaOrderEnum) EditorGUILayout.EnumPopup(BGSettingsEditor.Model.MetasOrder, BGStyle.Editor_MiniPopup);
                        if (BGSettingsEditor.Model.MetasOrder != newMetaOrder)
                        {
                            BGSettingsEditor.Model.MetasOrder = newMetaOrder;
                            // Only the default list model is re-sorted here when the global order
                            // changes.
                            if (listConfig.Model.IsDefault) listConfig.Model.Sort();
                            BGSettingsEditor.FireChange();
                            update();
                        }

                        using (BGUsingEditor.DisableGUI(true))
                        {
                            // The handler is cleared and left null in this branch, so the disabled
                            // selector only displays List and has nothing attached.
                            groupOrder.StateChanged = null;
                            groupOrder.Current = (int) BGSettingsEditorModel.ViewModeEnum.List;
                            groupOrder.Gui();
                        }
                    });
                }
                else
                {
                    // Current is set from the active configuration while no handler is attached,
                    // and only then is the handler hooked up for this pass.
                    groupOrder.StateChanged = null;
                    groupOrder.Current = (int) active.ViewMode;
                    groupOrder.StateChanged = () =>
                    {
                        // The chosen button index is written back as the view mode, and both
                        // sub-views are rebuilt on the active configuration.
                        active.ViewMode = (BGSettingsEditorModel.ViewModeEnum) groupOrder.Current;
                        listConfig.Model = new BGMetaListModel(active);
                        treeConfig.Model = active;
                        update();
                        BGSettingsEditor.FireChange();
                    };
                    groupOrder.Gui();
                }
            }


            // The default configuration always uses the list sub-view; a stored one uses the tree
            // sub-view unless its view mode is List.
            if (active == null || active.ViewMode == BGSettingsEditorModel.ViewModeEnum.List)
            {
                listConfig.Gui();
            }
            else
            {
                treeConfig.Gui();
            }
        }
    }
}
