/*
 * Base of the table and view pickers: the subclass supplies the list, which is read once, sorted
 * by name and cached, then filtered by the text box on each draw; the None button clears the
 * choice.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace BansheeGz.BGDatabase.Editor
{
    /// <summary>Popup list to choose a table or a view (or none); a text box filters the list by name</summary>
    abstract class BGMetaPickerA<T> : BGListViewFieldBase<T> where T : BGMetaObject
    {
        private const string None = "None";

        private readonly Func<List<T>> metasProvider;
        private readonly BGTextFilter<T> filter = new BGTextFilter<T>(meta => meta.Name);
        private List<T> metas;

        protected BGMetaPickerA(string name, T selected, Func<List<T>> metasProvider) : base(name, null, selected)
        {
            this.metasProvider = metasProvider;
            CustomNameProvider = meta => meta.Name;
            // The cache is filled on the first provider call and kept until ReadAgain clears it.
            Provider = () => filter.Filter(metas ?? (metas = ReadMetas()));
        }

        /// <summary>Reads the list again on the next Gui call</summary>
        protected void ReadAgain()
        {
            metas = null;
        }

        protected override void AdditionalHeader()
        {
            BGEditorUtility.Horizontal(() =>
            {
                filter.Gui();
                using (BGUsingEditor.DisableGUI(Selected == null))
                {
                    if (GUILayout.Button(None, BGStyle.Button)) Selected = null;
                }
            });
        }

        private List<T> ReadMetas()
        {
            var result = metasProvider();
            // Ordinal comparison sorts by character code, so uppercase comes first: names b, B, a
            // sort as B, a, b.
            result.Sort((meta1, meta2) => string.CompareOrdinal(meta1.Name, meta2.Name));
            return result;
        }
    }
}
