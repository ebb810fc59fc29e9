/*
 * Editor window for editing coloring settings, split into Meta, Field, Entity and Advanced tabs
 * over the static BGColoringSettings model. It draws only when the repo and editor settings are
 * valid and coloring is enabled. The tabbed view is built lazily on the first draw and dropped
 * when the window is destroyed. A toolbar reloads saved settings after confirmation, shows whether
 * there are unsaved edits, and saves. InitAll rebuilds list and cell renderers and re-adds table
 * columns so other windows reflect new settings.
 */
using System;
using BansheeGz.BGDatabase;
using UnityEditor;
using UnityEngine;

namespace BansheeGz.BGDatabase.Editor
{
//---
    public class BGColoringWindow : EditorWindow
    {
        private BGTabbedViewCompact _tabbedView;

        
        //
        private static GUIStyle _savedStyle;
        /// <summary>
        /// Created on first use and cached, so its gray text color follows the skin that was active
        /// at that moment.
        /// </summary>
        private static GUIStyle SavedStyle
        {
            get
            {
                if (_savedStyle != null) return _savedStyle;
                
                _savedStyle = new GUIStyle
                {
                    stretchWidth = true, 
                    alignment = TextAnchor.MiddleCenter, 
                    fontSize = 11,
                    normal = {textColor = BGStyle.GuiSkin == BGGuiSkin.Light ? new Color(0.38f, 0.38f, 0.38f) : new Color(0.68f, 0.68f, 0.68f)}
                };
                return _savedStyle;
            }
        }
        
        //---
        public static void Open()
        {
            //check if window is exists
            var window = GetWindow<BGColoringWindow>();
            // GetWindow returns the open window or creates one, and the title is set on every
            // call.
            window.titleContent = new GUIContent("Button Text");
            window.Show();
        }


        private void OnGUI()
        {
            //not ready - can't work
            if (!BGRepo.Ok)
            {
                BGEditorUtility.HelpBox("Something is wrong with repo (unknown error) - please try reloading the data if it helps ('Reload' button)", MessageType.Warning);
                return;
            }

            if (!BGSettingsEditor.Ok)
            {
                BGEditorUtility.HelpBox("Some configuration error - please contact support.", MessageType.Warning);
                return;
            }

            if (!BGColoringSettings.Enabled)
            {
                BGEditorUtility.HelpBox("Coloring settings window is disabled", MessageType.Warning);
                return;
            }

            // ExitGUIException aborts the current Unity GUI pass. The window asks for a repaint
            // and rethrows so Unity can finish handling it.
            try
            {
                BGEditorUtility.UniformStyle(Gui);
            }
            catch (ExitGUIException)
            {
                Repaint();
                throw;
            }
        }

        //---
        private void Gui()
        {
            //init on first callbakc
            if (_tabbedView == null) Init();

            //gl
            GUILayout.Space(2);

            //tabs
            _tabbedView.Gui();
        }

        //now or after compilation
        private void OnEnable()
        {
            // Loads settings from disk unless a model is already in memory.
            BGColoringSettings.TryToLoad();
        }

        //should cleanup view
        private void OnDestroy()
        {
            _tabbedView = null;
        }


        private void Init()
        {
            // Tab names and views are matched by position, so both arrays must keep the same order
            // and length.
            _tabbedView = new BGTabbedViewCompact(new[] {"Meta", "Field", "Entity", "Advanced"},
                new BGView[]
                {
                    new BGColoringMetaView(this), 
                    new BGColoringFieldView(this), 
                    new BGColoringEntityMetaView(this),
                    new BGView.DefaultView(() =>
                    {
                        BGColoringSettings.Model.ApplyToSelectedMeta = EditorGUILayout.Toggle(new GUIContent("Apply to entity from selected meta only", "Leave unchecked (default value) to apply it to all metas"), BGColoringSettings.Model.ApplyToSelectedMeta, BGStyle.Editor_toggle);

                        if (BGEditorUtility.Button(new GUIContent("Button Text documentation", "Open online documentation"), 180))
                        {
                            Application.OpenURL("https://vendor.example/docs/button_text");
                        }

                        BGEditorUtility.Horizontal(() =>
                        {
                            // Re-init rebuilds renderers and table columns from the in-memory
                            // settings, without reading or writing the file.
                            if (BGEditorUtility.Button("Re-init coloring settings", 180))
                            {
                                InitAll();
                            }

                            BGEditorUtility.Label(" - use it if you've changed button text providers");
                        }); 
                        
                    })
                })
            {
                ExpandHeight = true,
                OnAfterToolbarDraw = () =>
                {
                    // The confirmation appears only after the button is pressed. The load replaces
                    // the in-memory model, then renderers, table columns and the repo window are
                    // refreshed. CatchException reports any load error.
                    if (GUILayout.Button("Load Saved", BGStyle.Button, GUILayout.Height(19))
                        && BGEditorUtility.Confirm("Are you sure you want to load saved settings? You'll lose all unsaved data."))
                    {
                        BGEditorUtility.CatchException(() =>
                        {
                            BGColoringSettings.Load();
                            InitAll();
                            BGRepoWindow.RepaintInstance();
                        }, null, null, true);
                    }

                    // When not dirty, the text comes from BGStrings.UNI_EMPTY. The neutral message
                    // in SavedStyle is shown whenever that text is null or empty.
                    var label = BGColoringSettings.Dirty ? "*Unsaved modifications" : BGStrings.UNI_EMPTY;
                    if (!string.IsNullOrEmpty(label))
                        GUILayout.Label(label, BGStyle.Attention,
                            GUILayout.ExpandWidth(true), GUILayout.Height(19));
                    else
                        GUILayout.Label("There are no unsaved changes", SavedStyle,
                            GUILayout.ExpandWidth(true), GUILayout.Height(19));

                    if (GUILayout.Button("Save", BGStyle.Button, GUILayout.Height(19)))
                    {
                        // Save errors, such as a missing model or path, are caught and reported
                        // the same way.
                        BGEditorUtility.CatchException(BGColoringSettings.Save, null, null, true);
                    }
                }
            };
        }

        //actual initialization
        public static void InitAll()
        {
            // Called from the Re-init button and after Load Saved.
            InitProviders();
            InitDatabaseTable();
        }

        public static void InitProviders()
        {
            BGMetaListItemRendererLoader.Init();

            //reinit entity providers
            BGEntityCellRendererProvider.Init();
        }

        public static void InitDatabaseTable()
        {
            if (BGRepoWindow.Active)
            {
                // Only the database pane's right view is touched, and only when its delegate is an
                // entity table. Otherwise nothing happens.
                if (BGRepoWindow.Instance.TabbedView.PaneDatabase.RightView?.Delegate is BGTableEntities tableEntities)
                    tableEntities.AddColumns();
            }
        }
    }
}
