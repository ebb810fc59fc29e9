/*
 * Draws the editor pane for one entity meta (table) and builds its views lazily: a warning box,
 * then a five-tab view with fields, an Info form, keys, indexes and inbound relations. Gui calls
 * Init on every pass, but the views are built only on the first call, and the field, key, index
 * and inbound-relation tab captions are refreshed only when their counts change. The Tools button
 * fills a context menu from the built-in tool groups, the overridable AddMetaTools hook, custom
 * tool providers and menu items. A tool that reports a structure change sets static flags, and the
 * next repaint pass of any pane throws MetaStructureChanged carrying the meta to select.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using UnityEditor;
using UnityEngine;

namespace BansheeGz.BGDatabase.Editor
{
    [PublicAPI]
    public class BGPaneEntityMeta : BGPaneMeta
    {
        //used to preserve select tab between instances
        private static int selectedTab;

        private readonly BGMetaEntity meta;
        /// <summary>
        /// Null until Init runs; Init uses it as its built-once flag, so it must not be reset
        /// elsewhere.
        /// </summary>
        private BGTableMetaFields fieldsTable;

        private BGTabbedViewCompact tabbedView;

        protected BGTableMetaFields FieldsTable => fieldsTable;

        protected virtual string Warning => null;

        //need this for Meta Structure pane - initialize only once, when user manually opens modifies Metas - repaint would be slower otherwise 
        private static bool forceReload;
        /// <summary>
        /// Static and shared by all panes, because the tool that sets it may outlive the pane that
        /// opened its menu.
        /// </summary>
        private static BGMetaEntity metaToForceReload;
        
        //remember table labels between repaint
        private int tableFieldsLabel = -1;
        /// <summary>
        /// Each caption cache starts at -1, a count that can never occur, so the first ProcessLabel
        /// call always writes the caption.
        /// </summary>
        private int tableKeysLabel = -1;
        private int tableIndexesLabel = -1;
        private int tableNewRelationInLabel = -1;

        //additional action to add to tabbed view
        private Action tabbedContextAction;

        public BGPaneEntityMeta([NotNull] BGMetaEntity meta) : base(meta)
        {
            this.meta = meta;
        }

        /// <summary>
        /// Returns true only on the call that builds the views and false on every later call.
        /// </summary>
        protected virtual bool Init()
        {
            //initialize once only
            if (fieldsTable != null) return false;

            //default view - warning
            Add(new BGView.DefaultView(ShowWarning));

            //initialize tables and views
            fieldsTable = new BGTableMetaFields(meta, false);
            // Info tab: read-only type, package and index, then editable comment, model type,
            // flags and cell renderer.
            var fieldsView = new BGView.DefaultView(() =>
            {
                // Everything in this block is shown disabled for display only, so edits to these
                // three fields are impossible.
                using (BGUsingEditor.DisableGUI(true))
                using (BGUsingEditor.LabelWidth(70))
                {
                    EditorGUILayout.DelayedTextField("Type", meta.GetType().FullName, BGStyle.Editor_textField);
                    EditorGUILayout.DelayedTextField("Package", string.IsNullOrEmpty(meta.Addon) ? "None" : meta.Addon, BGStyle.Editor_textField);
                    EditorGUILayout.DelayedTextField("Index", meta.Index.ToString() ?? string.Empty, BGStyle.Editor_textField);
                }

                AdditionalFields();

                //comment
                BGEditorUtility.Horizontal(() =>
                    {
                        BGEditorUtility.Label("Comment", 70);
                        meta.Comment = EditorGUILayout.TextArea(meta.Comment, new GUIStyle(BGStyle.Editor_textArea) {stretchHeight = true, stretchWidth = true}, GUILayout.Height(42));
                    }
                );

                GUILayout.Space(4);
                meta.ControllerType = EditorGUILayout.TextField("Model Type", meta.ControllerType, BGStyle.Editor_textField);

                //user settable
                BGEditorUtility.EditorToggle(new GUIContent("User Readonly", "BGMetaEntity.UserDefinedReadonly - whether user can modify Entity data (row) or no"), meta.UserDefinedReadonly, v => meta.UserDefinedReadonly = v);
                // The Unique Name and Singleton setters run inside BGEditorUtility.CatchException
                // rather than directly.
                BGEditorUtility.EditorToggle("Unique Name", meta.UniqueName, v =>
                {
                    BGEditorUtility.CatchException(() => meta.UniqueName = v);
                });
                BGEditorUtility.EditorToggle("Singleton", meta.Singleton, v =>
                {
                    BGEditorUtility.CatchException(() => meta.Singleton = v);
                });
                BGEditorUtility.EditorToggle("Empty Name", meta.EmptyName, v =>
                {
                    // A confirmation is asked only when turning Empty Name on; turning it off
                    // applies at once.
                    if (v && !BGEditorUtility.Confirm("Editor could have problems with empty names !")) return;
                    BGEditorUtility.CatchException(() => meta.EmptyName = v);
                });

                BGEditorUtility.Horizontal(() =>
                {
                    // The renderer choice is stored in editor settings keyed by meta Id, not on
                    // the meta, so FireChange is called after each write.
                    BGEditorUtility.TextField("Custom Cell Renderer", BGSettingsEditor.Model.GetCustomCellRenderer(meta.Id), v =>
                        {
                            BGSettingsEditor.Model.SetCustomCellRenderer(meta.Id, v);
                            BGSettingsEditor.FireChange();
                        }
                    );

                    //select
                    if (BGEditorUtility.Button("Select", 80))
                    {
                        var selected = BGSettingsEditor.Model.GetCustomCellRenderer(meta.Id);

                        // Every subtype of BGCustomCellRenderer is offered; with none found the
                        // menu holds a single disabled entry.
                        var allSubTypes = BGUtil.GetAllSubTypes(typeof(BGCustomCellRenderer));
                        var menu = new GenericMenu();

                        if (allSubTypes.Count == 0) menu.AddDisabledItem(new GUIContent("No renderers found"));
                        else
                        {
                            // "None" appears checked and disabled when nothing is set, and
                            // otherwise clears the setting when clicked.
                            if (string.IsNullOrEmpty(selected)) menu.AddDisabledItem(new GUIContent("None"), true);
                            else menu.AddItem(new GUIContent("None"), false, () =>
                                {
                                    BGSettingsEditor.Model.SetCustomCellRenderer(meta.Id, null);
                                    BGSettingsEditor.FireChange();
                                }
                            );

                            // The current renderer appears checked and disabled, and any other
                            // type becomes the new setting when clicked.
                            foreach (var type in allSubTypes)
                                if (type.FullName == selected) menu.AddDisabledItem(new GUIContent(type.FullName), true);
                                else
                                    menu.AddItem(new GUIContent(type.FullName), false, () =>
                                        {
                                            BGSettingsEditor.Model.SetCustomCellRenderer(meta.Id, type.FullName);
                                            BGSettingsEditor.FireChange();
                                        }
                                    );
                        }

                        menu.ShowAsContext();
                    }
                }
            );

                GUILayout.FlexibleSpace();
            });

            // Captions for tabs 0, 2, 3 and 4 start empty and are filled in by ProcessLabel in
            // Gui, so these positions must match the indexes passed there.
            tabbedView = new BGTabbedViewCompact(
                new[] {"", "Info", "", "", ""},
                new BGView[]
                {
                    fieldsTable, fieldsView, new BGTableMetaKeys(meta), new BGTableMetaIndexes(meta),
                    new BGTableMetaRelationsIn(() => meta.RelationsInboundNullable?.Cast<BGObjectWithNameI>().ToList() ?? new List<BGObjectWithNameI>())
                }) {ExpandHeight = true};

            Add(tabbedView);
            // Restores the shared tab, and the handler below keeps it in step with later changes.
            tabbedView.SelectedTab = selectedTab;
            tabbedView.OnChange += () => selectedTab = tabbedView.SelectedTab;

            return true;
        }

        public override void ShowAfterName()
        {
            if (BGEditorUtility.Button("Tools", 70))
            {
                // The mouse position is captured in screen coordinates at click time, because the
                // tool runs later from the menu callback.
                var mousePosition = GUIUtility.GUIToScreenPoint(Event.current.mousePosition);

                var _menu = new GenericMenu();
                var toolGroups = new BGMetaToolProvider().Provide(Meta);
                foreach (var group in toolGroups)
                {
                    foreach (var tool in group.Tools)
                    {
                        //wow...does not seem to work without an extra var
                        var tool2 = tool;
                        // The callback only sets static flags and asks for a repaint; the
                        // structure reload itself happens in Gui.
                        tool2.RefreshStructure = meta => { forceReload = true; metaToForceReload = meta; BGRepoWindow.RepaintInstance(); };
                        _menu.AddItem(new GUIContent(tool2.Name), false, () => tool2.Run(Meta, mousePosition));
                    }

                    _menu.AddSeparator("");
                }

                // Overridable hook, empty here, for subclasses to add their own entries after the
                // tool groups.
                AddMetaTools(_menu);

                AddCustomTools(_menu);

                BGEditorUtility.AddMenuItems<BGMenuItemMeta, BGMetaEntity>(_menu, true, meta);
                _menu.ShowAsContext();
            }
        }

        // ReSharper disable once UnusedParameter.Global
        protected virtual void AddMetaTools(GenericMenu menu)
        {
        }

        private void AddCustomTools(GenericMenu menu)
        {
            var providers = BGMetaCustomToolProvider.Providers;
            // Each provider may return nothing for this meta; the menu is left untouched unless at
            // least one tool is returned.
            if (providers.Count == 0) return;

            List<BGMetaCustomTool> tools = new List<BGMetaCustomTool>();
            foreach (var provider in providers)
            {
                var provided = provider.GetTools(Meta);
                if (!provided.IsEmpty()) tools.AddRange(provided);
            }

            if (tools.Count == 0) return;

            foreach (var tool in tools)
            {
                menu.AddItem(new GUIContent(tool.Name), false, tool.Run);
            }
        }


        protected virtual void AdditionalFields()
        {
        }

        public override void Gui()
        {
            Init();

            // Checked only on a repaint event; the flag and meta are cleared before throwing, so
            // one request triggers one reload.
            if (forceReload && BGEditorUtility.EventIsRepaint)
            {
                forceReload = false;
                var e = new BGMetaManagerA.MetaStructureChanged {SelectedMeta = metaToForceReload};
                metaToForceReload = null;
                throw e;
            }

            if (tabbedContextAction != null)
            {
                //hack , don't ask
                try
                {
                    // The action is cleared in finally, so it runs once even if it throws, and the
                    // rest of this GUI pass is then abandoned.
                    tabbedContextAction();
                }
                finally
                {
                    tabbedContextAction = null;
                }

                BGEditorUtility.ExitGui();
            }

            //just counts
            ProcessLabel(meta.CountFields, ref tableFieldsLabel, "Fields", 0);
            // For example, 3 keys set tab 2 to "Keys (3)", and the caption is not rewritten again
            // until the count changes.
            ProcessLabel(meta.CountKeys, ref tableKeysLabel, "Keys", 2);
            ProcessLabel(meta.CountIndexes, ref tableIndexesLabel, "Indexes", 3);
            // A meta with no inbound relations shows "Relations In (0)".
            ProcessLabel(meta.RelationsInboundNullable?.Count ?? 0, ref tableNewRelationInLabel, "Relations In", 4);

            base.Gui();
        }


        /// <summary>
        /// Compares with the cached count so the caption string is rebuilt only when the value
        /// changes.
        /// </summary>
        private void ProcessLabel(int currentValue, ref int label, string text, int tableIndex)
        {
            if (currentValue == label) return;
            label = currentValue;
            tabbedView.Options[tableIndex].text = Label(text, label);
        }

        private static string Label(string text, int count) => text + " (" + count + ")";

        //refresh
        internal void RefreshTables(BGPaneEntityMeta meta)
        {
            // Copies state only from a pane showing the same meta Id; Init runs first so this
            // pane's fields table exists to receive it.
            if (meta?.meta == null || this.meta.Id != meta.meta.Id) return;
            Init();
            fieldsTable.CopyStateFrom(meta.fieldsTable);
        }


        //custom hacky things (tm)
        //1. warning
        private void ShowWarning()
        {
            // Shows nothing unless a subclass overrides Warning to return text.
            var text = Warning;
            if (text == null) return;
            BGEditorUtility.HelpBox(text, MessageType.Info);
        }
    }
}
