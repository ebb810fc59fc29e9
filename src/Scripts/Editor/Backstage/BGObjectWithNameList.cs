/*
 * Shows a searchable list of named database objects, and offers a static helper that draws a
 * button which opens that list in a popup for picking one. The constructor wraps the caller's
 * provider so that each fetch drops items whose Name does not contain the current search text. Gui
 * draws the search box above the base list view. ShowSelectButton builds the list and popup only
 * on the frame its button is clicked, and the selection callback hands the pick to the setter and
 * closes the popup.
 */
using System.Collections.Generic;
using BansheeGz.BGDatabase.Backstage;
using UnityEditor;
using UnityEngine;

namespace BansheeGz.BGDatabase.Editor
{
    /// <summary>
    /// Ui that shows list of objects that have names (entities or fields)
    /// </summary>
    public class BGObjectWithNameList<T> : BGListView<T> where T : BGObject, BGObjectWithNameI
    {
        /// <summary>
        /// This fixed size in pixels is used for the list view height and for both the width and
        /// height of the popup.
        /// </summary>
        internal const int Height = 400;

        #region Variables

        private string searchString;
        /// <summary>
        /// The focus helper is started and ended around the search field in Gui.
        /// </summary>
        private readonly BGTableFocusController.TransferFocus focus = new BGTableFocusController.TransferFocus(true);

        #endregion


        #region Constructors

        /// <summary>
        /// Constructor
        /// </summary>
        public BGObjectWithNameList(string name, System.Func<List<T>> provide, T selected) : base(name, null, selected)
        {
            // The filter removes items from the list that provide returns, so provide must hand
            // out a list the caller may change. Matching is ordinal and case-sensitive, and a null
            // or empty search keeps every item.
            Provider = () =>
            {
                var all = provide();
                if (!string.IsNullOrEmpty(searchString))
                {
                    // Iterating backwards lets RemoveAt run without skipping the item that shifts
                    // into the removed slot.
                    for (var i = all.Count - 1; i >= 0; i--)
                    {
                        var item = all[i];
                        if (item.Name.IndexOf(searchString, System.StringComparison.Ordinal) == -1) all.RemoveAt(i);
                    }
                }

                return all;
            };

            HeightProvider = () => Height;
 
        }

        #endregion

        #region Methods

        /// <summary>
        /// UI
        /// </summary>
        public override void Gui()
        {

            focus.Start();

            using (BGUsingEditor.LabelWidth(80))
            {
                searchString = EditorGUILayout.TextField(BGMessage.Search.Text(), searchString, BGStyle.Editor_textField);
            }

            focus.End();


            base.Gui();
 
        }

        #endregion

        #region Static
        /// <summary>
        /// Display label that allows to select a string (or none)
        /// </summary>
        public static void ShowSelectButton(string label, string listTitle, System.Func<List<T>> provide, T current, System.Action<T> setter)
        {
            // The finally block closes the horizontal group on both paths, including the early
            // return when the button was not clicked.
            try
            {
                EditorGUILayout.BeginHorizontal();

                BGEditorUtility.Label(label);

                // A null current is shown the same way as a deleted one, with the error style and
                // the Deleted text.
                var deleted = current == null || current.IsDeleted;
                var style = deleted ? BGStyle.ButtonError : BGStyle.Button;

                var newValue = GUILayout.Button(deleted ? BGMessage.Deleted.Text() : current.Name, style);
                if (!newValue) return;
            }
            finally
            {
                EditorGUILayout.EndHorizontal();
            }


            var list = new BGObjectWithNameList<T>(listTitle, provide, current);

            var popup = BGPopup.GetPopup(BGMessage.Select.Text(), panel => list.Gui());
            // OnSelect is assigned after the popup exists because the callback has to close that
            // popup.
            list.OnSelect = t =>
            {
                setter(t);
                popup.Close();
            };

            popup.Popup(Height, Height);

        }


        #endregion

 

    }
}
