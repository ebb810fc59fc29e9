/*
 * Holds the user-built filter for one meta and gives the editor the filtered entity list, keeping
 * the result in a reused buffer. The constructor loads Root from the editor settings JSON; Root is
 * then edited in BGFilterEditorWindow or through presets. Execute filters again, optionally saves
 * the JSON and raises DataChanged. Entities returns every entity while the filter is off;
 * otherwise it returns the buffered result and filters first if MarkDataDirty has flagged the
 * data. PresetsGui builds the presets table lazily and, on that first build, applies the current
 * preset to Root.
 */
using System;
using System.Collections.Generic;
using BansheeGz.BGDatabase;
using JetBrains.Annotations;
using UnityEngine;
using Object = UnityEngine.Object;

namespace BansheeGz.BGDatabase.Editor
{
    [PublicAPI]
    public class BGEntityFilter
    {
        public event Action DataChanged;

        private static Texture2D greenTexture;
        private static Texture2D redTexture;

        /// <summary>
        /// Cached 1x1 textures for the status strip beside the filter text: FilterGui draws green
        /// for a valid filter that has functions and red for an error.
        /// </summary>
        public static Texture2D GreenTexture =>
            BGEditorUtility.Texture1X1(ref greenTexture, () => new Color(0.02f, 0.71f, 0.12f));

        public static Texture2D RedTexture =>
            BGEditorUtility.Texture1X1(ref redTexture, () => new Color(1f, 0f, 0f, 1f));

        private readonly List<BGEntity> allEntitiesBuffered = new List<BGEntity>();
        /// <summary>
        /// Holds the filtered result that Entities returns while the filter is on; it is cleared
        /// and refilled on every FilterItems call.
        /// </summary>
        private readonly List<BGEntity> itemsBuffered = new List<BGEntity>();
        private readonly BGMetaEntity meta;


        public BGEntityFilterPresetsTableGui PresetsGui
        {
            get
            {
                if (entityFilterPresetsTableGui != null) return entityFilterPresetsTableGui;
                entityFilterPresetsTableGui =
                    new BGEntityFilterPresetsTableGui(new BGEntityFilterPresets(meta.Id), presetPressed);

                // On first construction an active preset replaces the Root loaded from settings,
                // and the list is filtered again without writing settings.
                var filterFunctionRoot = entityFilterPresetsTableGui.Presets.Current;
                if (filterFunctionRoot != null)
                {
                    Root.CopyFrom(filterFunctionRoot);
                    Execute(false);
                }

                return entityFilterPresetsTableGui;
            }
        }

        private BGEntityFilterPresetsTableGui entityFilterPresetsTableGui;
        /// <summary>
        /// A filter counts as active only if it has a function or a sort field and no error; while
        /// Root has an error, Entities falls back to all entities.
        /// </summary>
        public bool On => (Root.HasFunction || Root.HasSortField) && Root.Error == null;

        public BGFilterFunctionRoot Root;

        public List<BGEntity> Entities
        {
            get
            {
                if (!On) return AllEntities();
                if (dirty) FilterItems();
                return itemsBuffered;
            }
        }

        private bool dirty;
        private readonly Action stateChanged;

        /// <summary>
        /// Defers filtering until Entities is next read, so several data changes in a row cost a
        /// single filter pass.
        /// </summary>
        public void MarkDataDirty()
        {
            dirty = true;
        }


        public BGEntityFilter(BGMetaEntity meta)
        {
            this.meta = meta;

            var loadFilterValue = BGSettingsEditor.Model.GetFilterValue(meta.Id);
            // A missing or empty stored value gives an empty filter for this meta.
            if (string.IsNullOrEmpty(loadFilterValue)) 
                Root = new BGFilterFunctionRoot(meta.Id);
            else Root = BGFilterFunctionRoot.FromJson(loadFilterValue, meta.Id);
        }

        public void Gui()
        {
            BGEditorUtility.Horizontal(
                BGStyle.TableBack,
                () =>
                {
                    FilterGui();

                    BGEditorUtility.Vertical(
                        () =>
                        {
                            BGEditorUtility.Horizontal(
                                () =>
                                {
                                    using (BGUsingEditor.DisableGUI(!On))
                                    {
                                        // Both buttons are disabled while the filter is off; the
                                        // first one filters again without saving.
                                        if (BGEditorUtility.Button(L.AeC, 50)) Execute(false);
                                        if (BGEditorUtility.Button(L.AXA, 50))
                                        {
                                            // Clearing empties the buffer, deselects presets and
                                            // erases the stored filter JSON before notifying;
                                            // GUIUtility.ExitGUI then throws ExitGUIException to
                                            // end this IMGUI pass, since the layout has changed.
                                            Root.Clear();
                                            itemsBuffered.Clear();
                                            PresetsGui.Presets.PresetIndex = -1;
                                            BGSettingsEditor.Model.SetFilterValue(meta.Id, null);
                                            NotifyStateChanged();
                                            GUIUtility.ExitGUI();
                                        }
                                    }
                                });

                            PresetsGui.Gui();
                        });

                    var button = GUILayout.Button(L.GrC, BGStyle.Button, GUILayout.Width(50), GUILayout.Height(40));

                    // In the window, Apply runs Execute(true) so that settings may be written,
                    // while Clear only resets Root and notifies, without filtering again or
                    // touching settings.
                    if (button)
                        BGFilterEditorWindow.Show(new BGFilterEditorWindow.FilterWindowContext(Root, meta)
                        {
                            OnApply = () => Execute(true),
                            OnClear = Clear,
                            Presets = PresetsGui.Presets
                        });
                }, GUILayout.Width(580));
        }

        private List<BGEntity> AllEntities()
        {
            return meta.EntitiesToList(allEntitiesBuffered);
        }

        public void Execute(bool save)
        {
            if (save)
            {
                // The settings JSON is written only when no preset is current, and only when it
                // differs from the stored value.
                var current = entityFilterPresetsTableGui?.Presets.Current;
                if (current == null)
                {
                    //save
                    var json = Root.ToJson();
                    if (!string.Equals(json, BGSettingsEditor.Model.GetFilterValue(meta.Id)))
                        BGSettingsEditor.Model.SetFilterValue(meta.Id, json);
                }
            }

            FilterItems();
            NotifyStateChanged();
        }

        private List<BGEntity> FilterItems()
        {
            // Reset before filtering, so a failing filter is not retried on every Entities read
            // until the data is marked dirty again.
            dirty = false;
            
            try
            {
                itemsBuffered.Clear();
                var items = AllEntities();
                // With an error, Root is not applied and all entities are copied; a null result
                // from Root.Filter leaves the buffer empty.
                if (Root.Error == null)
                    items = Root.Filter(items);

                if (items != null)
                    itemsBuffered.AddRange(items);
            }
            catch (Exception e)
            {
                // ExitGUIException is IMGUI's control-flow signal and must pass through; any other
                // error is passed to BGEditorUtility.Exit with its message.
                if(e is ExitGUIException) throw;
                BGEditorUtility.Exit(e.Message);
            }

            return itemsBuffered;
        }

        public void Clear()
        {
            Root.Clear();
            NotifyStateChanged();
        }

        private void NotifyStateChanged()
        {
            if (DataChanged != null) DataChanged();
        }
        
        /// <summary>
        /// Called by the presets table: the chosen preset is copied into Root and its index stored
        /// in settings, or -1 with Root cleared when none is chosen; Execute(true) then writes JSON
        /// only in the no-preset case.
        /// </summary>
        private void presetPressed()
        {
            var current = entityFilterPresetsTableGui.Presets.Current;
            if (current == null)
            {
                Root.Clear();
                BGSettingsEditor.Model.SetActiveFilterPreset(meta.Id, -1);
            }
            else
            {
                Root.CopyFrom(current);
                BGSettingsEditor.Model.SetActiveFilterPreset(meta.Id, entityFilterPresetsTableGui.Presets.PresetIndex);
            }
            Execute(true);
        }

        private void FilterGui()
        {
            //show area
            var area = GUILayoutUtility.GetRect(8, 42, BGEditorUtility.GetOptions(8, 42));
            // The rect is reserved in every event so the layout stays the same across passes, but
            // the texture is drawn only on Repaint.
            if (BGEditorUtility.EventIsRepaint)
            {
                Texture2D tex = null;
                if (Root.Error != null) tex = RedTexture;
                else if (Root.HasFunction) tex = GreenTexture;

                if (tex != null)
                    GUI.DrawTextureWithTexCoords(area, tex, new Rect(0, 0, 1, 1));
            }

            // A disabled text area shows Root's text form read-only.
            using (BGUsingEditor.DisableGUI(true))
                GUILayout.TextArea(Root.ToString(), BGStyle.Editor_textArea, GUILayout.Height(42), GUILayout.Width(400));
        }
    }
}
