/*
 * Draws an editor strip for choosing, naming, adding, updating and deleting the filter presets
 * held in a BGEntityFilterPresets object. The popup puts a new-preset entry at slot 0, so a popup
 * slot always equals PresetIndex + 1, and PresetIndex -1 means no current preset. The text field
 * edits a local name that is copied into a preset only on Add or Update. A selection change, Add
 * or Delete runs onChange and then ExitGUI, which ends the current GUI pass. Update runs onUpdate,
 * saves and exits without onChange.
 */
namespace BansheeGz.BGDatabase.Editor
{
    using System;
    using System.Collections.Generic;
    using UnityEditor;
    using UnityEngine;

    //--------------------------------------------------------------------
    public class BGEntityFilterPresetsMainGui
    {
        private readonly Action onChange;
        private readonly Action onUpdate;
        private readonly BGEntityFilterPresets presets;

        /// <summary>
        /// Kept across GUI passes and written into a preset only when Add or Update is pressed.
        /// </summary>
        private string presetName;

        public BGEntityFilterPresets Presets => presets;

        //----------------------------------------------------------------
        public BGEntityFilterPresetsMainGui(BGEntityFilterPresets presets, Action onChange, Action onUpdate)
        {
            this.presets = presets;
            this.onChange = onChange;
            this.onUpdate = onUpdate;

            // Seeds the field from the preset selected at construction; it stays null when there
            // is none, and Gui then shows the no-name text.
            var root = presets.Current;
            if (root != null)
                presetName = root.DName;
        }

        //----------------------------------------------------------------
        public void Gui()
        {
            // Slot 0 is the new-preset entry, so preset i appears at slot i+1; for example,
            // PresetIndex -1 shows slot 0 and PresetIndex 2 shows slot 3.
            var options = new List<string> {BGTexts.Instance.NewPresetCommon};
            // Presets with an empty name are listed under the no-name text.
            options.AddRange(presets.Presets.ConvertAll<string>(root => !string.IsNullOrEmpty(root.DName) ? root.DName : BGTexts.Instance.NoPresetNameCommon));
            var newIndex = EditorGUILayout.Popup(presets.PresetIndex + 1, options.ToArray(),BGStyle.Editor_MiniPopup, GUILayout.Width(100));
            if (newIndex != presets.PresetIndex + 1)
            {
                // Maps the slot back to a preset index, so picking slot 0 gives -1, which means no
                // preset.
                presets.PresetIndex = newIndex - 1;
                var root = presets.Current;
                presetName = root == null ? BGTexts.Instance.NoPresetNameCommon : root.DName;
                Change();
            }

            BGEditorUtility.Label(BGTexts.Instance.AddPresetCommon);
            presetName = GUILayout.TextField(presetName ?? BGTexts.Instance.NoPresetNameCommon, BGStyle.Editor_textField, GUILayout.Width(100));

            var current = presets.Current;
            if (current == null)
            {
                if (BGEditorUtility.Button(BGTexts.Instance.AddCommon))
                {
                    // The new preset takes the filter's MetaId and the typed name, and it is
                    // appended. Its index is therefore Count-1, which becomes the selection.
                    presets.Add(new BGFilterFunctionRoot(presets.MetaId) {DName = presetName});
                    presets.PresetIndex = presets.Count - 1;
                    presets.Save();
                    Change();
                }
            }
            else
            {
                if (BGEditorUtility.Button(BGTexts.Instance.UpdateCommon))
                {
                    // The rename is done in place. onUpdate runs before Save, so whatever the
                    // callback writes into the current preset is persisted, and ExitGUI then ends
                    // the pass.
                    current.DName = presetName;
                    onUpdate?.Invoke();
                    presets.Save();
                    GUIUtility.ExitGUI();
                }

                if (BGEditorUtility.Button(BGTexts.Instance.DeleteCommon))
                {
                    // After a removal no preset is selected, so the index resets to -1 and the
                    // field resets to the no-name text.
                    presets.Remove(presets.PresetIndex);
                    presets.PresetIndex = -1;
                    presetName = BGTexts.Instance.NoPresetNameCommon;
                    presets.Save();
                    Change();
                }
            }
        }

        //----------------------------------------------------------------
        private void Change()
        {
            onChange?.Invoke();
            // ExitGUI throws ExitGUIException to abandon the rest of this pass, because controls
            // drawn after this point could mismatch the changed state. Code after Gui() in the
            // caller does not run in that pass.
            GUIUtility.ExitGUI();
        }
    }
}
