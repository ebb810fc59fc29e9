using System;
using System.Collections.Generic;
using UnityEngine;

namespace BansheeGz.BGDatabase.Editor
{
    /// <summary>Popup list of the fields of a table (those passing the filter) to choose one from; a text box filters the list by name</summary>
    class BGSelectableListView<T> : BGListViewFieldBase<T> where T : BGDBField.FieldPath
    {
        private const string ResetPath = "Reset path";

        private readonly BGMetaEntity meta;
        private readonly Predicate<BGField> fieldFilter;
        private readonly BGTextFilter<T> filter = new BGTextFilter<T>(ToLabel);
        private List<T> paths;

        public BGSelectableListView(BGMetaEntity meta, T selected, Predicate<BGField> fieldFilter) : base(meta.Name, null, selected)
        {
            this.meta = meta;
            this.fieldFilter = fieldFilter;
            CustomNameProvider = ToLabel;
            Provider = () => filter.Filter(paths ?? (paths = ReadPaths()));
        }

        /// <summary>Reads the fields of the table again</summary>
        public void Refresh()
        {
            paths = null;
        }

        /// <summary>Closes the popup on its next repaint</summary>
        public void Shutdown()
        {
            RequestClose();
        }

        protected override void AdditionalHeader()
        {
            BGEditorUtility.Horizontal(() =>
            {
                filter.Gui();
                using (BGUsingEditor.DisableGUI(Selected == null))
                {
                    if (GUILayout.Button(ResetPath, BGStyle.Button)) Selected = null;
                }
            });
        }

        private List<T> ReadPaths()
        {
            var result = new List<T>();
            meta.ForEachField(field => result.Add((T) new BGDBField.FieldPath(field)), fieldFilter);
            return result;
        }

        private static string ToLabel(T path) => path?.PathAsNames ?? "";
    }
}
