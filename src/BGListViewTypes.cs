/*
 * Lists types for picking one in a popup, filtered on each draw by a text box that matches the
 * full type name.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace BansheeGz.BGDatabase.Editor
{
    /// <summary>Popup list to choose a type (or none); a text box filters the list by the type name</summary>
    class BGListViewTypes : BGListViewFieldBase<Type>
    {
        private const string Types = "Types";
        private const string None = "None";

        private readonly BGTextFilter<Type> filter = new BGTextFilter<Type>(type => type.FullName);

        public BGListViewTypes(List<Type> types, Type selected) : base(Types, null, selected)
        {
            CustomNameProvider = type => type.FullName;
            // The passed list is kept as given and filtered again on each provider call, with no
            // sorting.
            Provider = () => filter.Filter(types);
        }

        protected override void AdditionalHeader()
        {
            BGEditorUtility.Horizontal(() =>
            {
                filter.Gui();
                // None is disabled while nothing is chosen; pressing it clears the choice.
                using (BGUsingEditor.DisableGUI(Selected == null))
                {
                    if (GUILayout.Button(None, BGStyle.Button)) Selected = null;
                }
            });
        }
    }
}
