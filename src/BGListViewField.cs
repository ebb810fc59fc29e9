/*
 * Provides the field-selection popups. RequestClose only sets a flag, and the window is closed on
 * the next OnGui call instead of being drawn, so a selection callback can ask to close while its
 * own pass is still running. BGListViewField draws a reset button, a text filter and an optional
 * header callback above the base list.
 */
using System;
using System.Collections.Generic;
using UnityEditor;
using UnityEngine;

namespace BansheeGz.BGDatabase.Editor
{
    abstract class BGListViewFieldBase<T> : BGListView<T>
    {
        /// <summary>
        /// Once set, every later OnGui call closes the window instead of drawing it.
        /// </summary>
        private bool wannaExit;

        protected BGListViewFieldBase(string key, Func<List<T>> dataProvider, T selected) : base(
            key, dataProvider, selected)
        {
        }

        public void RequestClose()
        {
            wannaExit = true;
        }

        public void OnGui(EditorWindow window)
        {
            if (wannaExit) window.Close();
            else Gui();
        }
    }


    partial class BGListViewField : BGListViewFieldBase<BGDBField.FieldPath>
    {
        public Action OnDraw;
        private readonly BGTextFilter<BGDBField.FieldPath> filter;

        private static string ToLabel(BGDBField.FieldPath path) => path == null ? "null" : path.PathAsNames;

        public override void Gui()
        {
            // Reset is disabled while nothing is selected. Pressing it sets the selection to null.
            using (BGUsingEditor.DisableGUI(Selected == null))
            {
                if (GUILayout.Button("Reset path", BGStyle.Button))
                    Selected = null;
            }

            BGEditorUtility.Horizontal(() =>
            {
                filter.Gui();
                // The callback draws extra controls, such as the convertable toggle, on the same
                // row as the filter.
                OnDraw?.Invoke();
            });
            base.Gui();
        }
    }
}
