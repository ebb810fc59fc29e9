/*
 * Editor window for editing one filter tree. It takes a FilterWindowContext, builds a split pane
 * over the context's Root plus a presets bar, and draws header buttons that call the context's
 * callbacks. Show reuses the window returned by GetWindow and assigns the context, whose setter
 * rebuilds the UI; OnGUI draws only an error box until a context and pane exist. Applying a preset
 * copies it into Root, records it as active, rebuilds the pane and invokes OnApply, while saving a
 * preset copies Root back into it.
 */
using System;
using System.ComponentModel;
using BansheeGz.BGDatabase;
using JetBrains.Annotations;
using UnityEditor;
using UnityEngine;

namespace BansheeGz.BGDatabase.Editor
{
    [PublicAPI]
    public class BGFilterEditorWindow : EditorWindow
    {
        /// <summary>
        /// All callbacks are optional: a null OnClear or OnApply hides its buttons, and a non-null
        /// HeaderRowAction replaces the whole header row.
        /// </summary>
        [PublicAPI]
        public class FilterWindowContext
        {
            public readonly BGMetaEntity Meta;
            public readonly BGFilterFunctionRoot Root;
            public Action HeaderRowAction;
            public Action OnClear;
            public Action OnApply;
            public BGEntityFilterPresets Presets;

            public FilterWindowContext(BGFilterFunctionRoot root, BGMetaEntity meta)
            {
                Root = root;
                Meta = meta;
            }
        }

        private BGSplitPaneFilter splitPane;
        private FilterWindowContext filterContext;

        public FilterWindowContext FilterContext
        {
            set
            {
                filterContext = value;
                SetupUi();
                // Falls back to a fresh presets object for the meta when the context brings none;
                // the lambdas read presetsMainGui only when they run, after this assignment.
                presetsMainGui = new BGEntityFilterPresetsMainGui(
                    filterContext.Presets ?? new BGEntityFilterPresets(filterContext.Meta.Id),
                    () =>
                    {
                        //apply preset
                        var current = presetsMainGui.Presets.Current;
                        // Root is changed in place, so whoever created the context sees the new
                        // filter through the same reference; the pane is then rebuilt against it.
                        filterContext.Root.CopyFrom(current);
                        BGSettingsEditor.Model.SetActiveFilterPreset(filterContext.Meta.Id,
                            presetsMainGui.Presets.PresetIndex);
                        //refresh ui
                        SetupUi();
                        //lets say apply
                        filterContext.OnApply?.Invoke();
                    },
                    () =>
                    {
                        //save
                        presetsMainGui.Presets.Current.CopyFrom(filterContext.Root);
                    });
            }
        }

        private void SetupUi()
        {
            // The pane's height is computed on each call from the window's remaining height, minus
            // 30 pixels.
            splitPane = new BGSplitPaneFilter(filterContext.Root,
                                              () => BGEditorUtility.CalcRestHeightAtPoint(this) - 30)
                        {
                            Window = this,
                        };
        }

        public void OnDestroy()
        {
            // Clears the split pane's right side when the window is destroyed.
            splitPane?.AssignRight(null);
        }


        public static void Show(FilterWindowContext filterContext)
        {
            // GetWindow returns the already open instance if there is one, so a second Show
            // replaces its context and rebuilds its UI.
            var window =GetWindow<BGFilterEditorWindow>();
            window.FilterContext = filterContext;
            window.Show();
        }

        private BGFilterEditorWindow()
        {
            titleContent = new GUIContent(L.OpE);
        }

        BGEntityFilterPresetsMainGui presetsMainGui;
        private void OnGUI()
        {
            if (filterContext == null || splitPane == null || filterContext.Root == null)
            {
                BGEditorUtility.UniformStyle(() =>
                    BGEditorUtility.HelpBox(L.WWA, MessageType.Error));
                
                return;
            }

            BGEditorUtility.UniformStyle(() =>
            {
                try
                {
                    BGEditorUtility.Horizontal(BGStyle.TableBack, () =>
                    {
                        // A custom header replaces the presets bar and every button in this row.
                        if (filterContext.HeaderRowAction != null)
                        {
                            filterContext.HeaderRowAction();
                            return;
                        }

                        presetsMainGui
                            .Gui();
                        GUILayout.FlexibleSpace();
                        if (filterContext.OnClear != null)
                            if (GUILayout.Button(L.WAA, BGStyle.Button))
                            {
                                filterContext.OnClear();
                                Close();
                            }

                        if (filterContext.OnApply != null)
                        {
                            if (GUILayout.Button(L.OWQ, BGStyle.Button))
                                filterContext.OnApply();
                            // The second apply button also closes the window after applying.
                            if (GUILayout.Button(L.Oef, BGStyle.Button))
                            {
                                filterContext.OnApply();
                                Close();
                            }
                        }
                    });
                    GUILayout.Space(2);
                    splitPane.Gui();
                }
                catch (ExitGUIException)
                {
                    Repaint();
                    throw;
                }
            });
        }
    }
}
