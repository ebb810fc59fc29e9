/*
 * Editor filter bar for a list of entities, drawn as a label, a text field and a clear button in
 * one boxed row, with the typed text kept in the public Value. Filter keeps the entities whose
 * name contains that text, ignoring case. While the text is empty, Filter returns the input list
 * untouched. The optional changed callback fires when the user edits the text.
 */
using System;
using System.Collections.Generic;
using UnityEditor;
using UnityEngine;

namespace BansheeGz.BGDatabase.Editor
{
    /// <summary>
    /// Filter pane. Contains simple component to search / filter data.
    /// </summary>
    /// <typeparam name="T">Filter type.</typeparam>
    public class BGFilterField<T>:BGView where T:BGEntity
    {
        private readonly GUIStyle onStyle;
        private readonly GUIStyle         offStyle;
        private          GUIStyle         fieldStyle;
        public           string           Value;
        private readonly string           name;
        private readonly string           tooltip;
        private readonly long             labelWidth;
        private readonly long             fieldWidth;
        private readonly Action           changed;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="name">Filter name</param>
        /// <param name="tooltip">Filter tooltip</param>
        /// <param name="labelWidth">Filter label width</param>
        /// <param name="fieldWidth">Filter field width</param>
        /// <param name="changed">Called once filter field changes.</param>
        public BGFilterField(string name, string tooltip, long labelWidth, long fieldWidth, Action changed = null)
        {
            this.tooltip = tooltip;
            this.name  = name;
            this.labelWidth  = labelWidth;
            this.fieldWidth = fieldWidth;
            this.changed = changed;
            // Red label text marks an active filter, and the off style is a plain default style.
            onStyle=new GUIStyle { normal = { textColor = Color.red } };
            offStyle=new GUIStyle();
        }

        /// <summary>
        /// True for any non-empty text, because null and empty both mean no filtering.
        /// </summary>
        public bool On => !string.IsNullOrEmpty(Value);

        public override void Gui()
        {
            BGEditorUtility.Assign(ref fieldStyle, () => new GUIStyle(BGStyle.Editor_textFieldLight)); 
            BGEditorUtility.Horizontal(new GUIStyle(BGStyle.Editor_outerBox), ProcessCurrent);
        }

        /// <summary>
        /// Performs filtering.
        /// </summary>
        /// <param name="list">List to be filtered.</param>
        /// <returns>Filtered list.</returns>
        public List<T> Filter(List<T> list)
        {
            // With no filter the same list instance comes back; otherwise FindAll builds a new
            // list and leaves the input unchanged.
            if (!On) return list;
            return string.IsNullOrEmpty(Value) ? list : list.FindAll(Match);
        }

        private void ProcessCurrent()
        {
            if (string.IsNullOrEmpty(Value)) EditorGUILayout.LabelField(new GUIContent(name + BGBasicUiMessages.filterLabel(), tooltip), offStyle, GUILayout.Width(labelWidth));
            else EditorGUILayout.LabelField(new GUIContent(name + BGBasicUiMessages.filterActive(), tooltip), onStyle, GUILayout.Width(labelWidth));

            var newValue = EditorGUILayout.TextField(Value, fieldStyle, GUILayout.Width(fieldWidth));

            // The callback runs only when the typed text actually differs, so a repaint with no
            // edit never triggers it.
            if (!string.Equals(Value, newValue))
            {
                Value = newValue;
                changed?.Invoke();
            }
            using (BGUsingEditor.DisableGUI(string.IsNullOrEmpty(Value)))
            {
                if (BGEditorUtility.Button(BGBasicUi.clearButtonText(), 0))
                {
                    // Clearing sets Value to null without calling changed, and it drops keyboard
                    // focus so the focused text field stops showing its old text.
                    Value = null;
                    GUIUtility.keyboardControl = 0;
                }
            }
        }

        private bool Match(T entity)
        {
            // Entities with a null or empty name never match. For example, "ite" matches "Item"
            // and "SPRITE" but not "Icon".
            return !string.IsNullOrEmpty(entity.Name) && entity.Name.IndexOf(Value, StringComparison.OrdinalIgnoreCase) >= 0;
        }
    }
}
