/*
 * Shows the current preset as a compact button. Clicking it opens a context menu with a no-preset
 * item and one item per preset, and the current choice is ticked. Choosing an item sets
 * PresetIndex (-1 for none) and invokes onChange. Unlike the main preset strip, it neither saves
 * nor calls ExitGUI.
 */
namespace BansheeGz.BGDatabase.Editor
{
    using System;
    using UnityEditor;
    using UnityEngine;

    public class BGEntityFilterPresetsTableGui
    {
        private readonly Action onChange;
        private readonly BGEntityFilterPresets presets;

        public BGEntityFilterPresets Presets => presets;

        //----------------------------------------------------------------
        public BGEntityFilterPresetsTableGui(BGEntityFilterPresets presets, Action onChange)
        {
            this.presets = presets;
            this.onChange = onChange;
        }

        //----------------------------------------------------------------
        public void Gui()
        {
            var root = presets.Current;
            // The menu is built only on the pass in which the button was clicked; otherwise
            // nothing else is drawn.
            if (!BGEditorUtility.Button(root == null ? BGTexts.Instance.NoPresetNameCommon : root.DisplayName,100))
                return;

            var menu = new GenericMenu();
            menu.AddItem(new GUIContent(BGTexts.Instance.NoPresetNameCommon), root == null, () =>
                {
                    presets.PresetIndex = -1;
                    Change();
                });

            for (var i = 0; i < presets.Count; i++)
            {
                // Copies the loop variable, so each menu callback captures its own index instead
                // of the final value of i.
                var index = i;
                var newRoot = presets.Get(index);
                // The tick mark is decided by reference comparison with the current preset.
                menu.AddItem(new GUIContent(newRoot.DisplayName), root == newRoot,
                    () =>
                    {
                        presets.PresetIndex = index;
                        Change();
                    });
            }

            menu.ShowAsContext();
        }

        //----------------------------------------------------------------
        private void Change()
        {
            onChange?.Invoke();
        }
    }
}
