/*
 * Filters a list of entities by a text typed into a small toolbar, with three toggles for
 * matching. Gui draws the text field, the toggles and a clear button, and raises FilterChanged
 * whenever any of them changes. The owner then calls Filter to get the matching entities. An
 * entity matches when the text is found in its name, its Id, or the text form of one of the
 * table's fields. For relation fields, embedded ids and table prefixes are stripped before
 * matching.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace BansheeGz.BGDatabase.Editor
{
    public class BGEntityTextFilter
    {
        /// <summary>
        /// Raised after the text is edited or cleared, or when any toggle flips.
        /// </summary>
        public event Action FilterChanged;

        public string Value => value;

        private string value = string.Empty;

        private readonly GUIContent labelFilter;
        private readonly GUIContent labelClear;
        private readonly GUIContent noCaseLabel;
        private readonly GUIContent id2Label;
        private readonly GUIContent id1Label;
        private readonly BGMetaEntity meta;

        private bool noCase;
        private bool id1;
        private bool id2;

        public BGEntityTextFilter(BGMetaEntity meta, string value = "")
        {
            this.meta = meta;
            labelFilter = new GUIContent(BGEditorLocalization.FilterFilterLabel.Localized(),
                BGEditorLocalization.FilterFilterLabelDetailed.Localized());
            labelClear = new GUIContent(string.Empty, BGEditorLocalization.FilterClearLabelTooltip.Localized());
            noCaseLabel = new GUIContent(string.Empty, BGEditorLocalization.FilterNoCaseLabelTooltip.Localized());
            id2Label = new GUIContent(string.Empty, BGEditorLocalization.FilterId2LabelTooltip.Localized());
            id1Label = new GUIContent(string.Empty, BGEditorLocalization.FilterId1LabelTooltip.Localized());
            // A null initial value leaves the filter empty.
            if (value != null) this.value = value;
        }

        public void Gui()
        {
            BGEditorUtility.Label(labelFilter);
            string newValue = GUILayout.TextField(this.value, BGStyle.Editor_textField, GUILayout.Width(100));
            // The event fires only when the text actually changed, not on every repaint.
            if (!string.Equals(newValue, this.value))
            {
                this.value = newValue;
                OnValueUpdated();
            }

            ToggleDrawer(ref noCase, noCaseLabel);
            ToggleDrawer(ref id2, id2Label);
            ToggleDrawer(ref id1, id1Label);


            // The clear button is disabled while the filter is empty.
            using (BGUsingEditor.DisableGUI(!HasValue))
            {
                if (GUILayout.Button(labelClear, HasValue ? BGStyle.ButtonClearFilterActive : BGStyle.ButtonClearFilter,
                    GUILayout.Width(21)))
                {
                    value = string.Empty;
                    OnValueUpdated();
                }
            }
        }

        /// <summary>
        /// Takes the flag by ref so one helper can update whichever of the three toggles it draws.
        /// </summary>
        private void ToggleDrawer(ref bool value, GUIContent label)
        {
            bool newValue = GUILayout.Toggle(value, label, BGStyle.Editor_toggle, GUILayout.Width(10));
            if (newValue == value) return;
            value = newValue;
            OnValueUpdated();
        }

        private void OnValueUpdated()
        {
            FilterChanged?.Invoke();
        }

        /// <summary>
        /// With no text, the same list instance is returned. Otherwise a new list is built.
        /// </summary>
        public List<BGEntity> Filter(List<BGEntity> data)
        {
            if (!HasValue) return data;
            // With noCase set, only entity names are checked and fields are ignored.
            if (noCase) return data.Where(e => Check(e.Name)).ToList();

            List<BGField> textFields = meta.FindFields();
            // If the table yields no fields, nothing is filtered out.
            return textFields == null || textFields.Count <= 0
                ? data
                : data.Where(e =>
                {
                    // With id1 set, the entity Id string is also searched, before any field.
                    if (id1)
                    {
                        if (Check(e.Id.ToString()))
                            return true;
                    }

                    foreach (BGField field in textFields)
                    {
                        string value = BGFilterOperatorA.GetEntityValue(field, e);
                        if (Check(value, field)) return true;
                    }

                    return false;
                }).ToList();
        }

        private bool Check(string text, BGField field = null)
        {
            if (string.IsNullOrEmpty(text)) return false;
            // With id1 set, relation values keep their ids so they can be matched. Otherwise the
            // ids are removed first.
            if (field != null && !id1)
            {
                if (field is BGFieldRelationSingleContract)
                {
                    text = Id2Removed(text);
                }
                else if (field is BGFieldRelationMultipleContract)
                {
                    // Multiple-relation text is split on '|', each part has its id removed, and
                    // the parts are joined with Localization.Separator, which leaves a trailing
                    // separator.
                    string[] values = text.Split(new[] {'|'}, StringSplitOptions.RemoveEmptyEntries);
                    if (values.Length != 0)
                        text = values.Aggregate("",
                            (current, column) => current + Id2Removed(column) + Localization.Separator);
                }
                else if (field is BGFieldManyRelationsSingleContract)
                {
                    // The two ids after the last underscore are removed first, then everything up
                    // to the first dot.
                    text = Id2RemovedDetailed(Id2RemovedFetailed2(text));
                }
                else if (field is BGFieldManyRelationsMultiple)
                {
                    string[] values = text.Split(new[] {'|'}, StringSplitOptions.RemoveEmptyEntries);
                    if (values.Length != 0)
                        text = values.Aggregate("",
                            (current, column) => Aggregate(current, column));
                }
            }


            // With id2 set, matching is case-sensitive; otherwise it is ordinal and ignores case.
            return id2
                ? text.Contains(value)
                : text.IndexOf(value, StringComparison.OrdinalIgnoreCase) >= 0;
        }

        private static string Id2Removed(string text)
        {
            //relation reference contains text value and Id
            // we remove Id from search string if it is present
            int index = text.LastIndexOf('_');
            // An underscore at the start or the end is left alone. For "name_<id>", the text is
            // cut to "name" only when the suffix parses to a non-empty BGId.
            if (index > 0 && index < text.Length - 1)
            {
                var id = BGId.Parse(text.Substring(index + 1));
                if (!id.IsEmpty) text = text.Substring(0, index);
            }

            return text;
        }

        private static string Id2RemovedFetailed2(string text)
        {
            //relation reference contains text value and table Id and Id
            // we remove table Id and Id from search string if it is present
            int index = text.LastIndexOf('_');
            // The text after the last underscore must hold at least 44 characters, read as two
            // 22-character ids. Both must parse to non-empty ids before the text is cut at the
            // underscore.
            const int offset = 2 * 22;
            if (index > 0 && index < text.Length - offset)
            {
                var id1 = BGId.Parse(text.Substring(index + 1, 22));
                if (!id1.IsEmpty)
                {
                    var id2 = BGId.Parse(text.Substring(index + 1 + 22, 22));
                    if (!id2.IsEmpty) text = text.Substring(0, index);
                }
            }

            return text;
        }


        private string Id2RemovedDetailed(string text)
        {
            int index = text.IndexOf('.');
            // The text after the first dot is kept, so "Table.Row" becomes "Row". Text with no
            // dot, or with a dot as its last character, is returned unchanged.
            if (index == -1 || index == text.Length - 1) return text;
            return text.Substring(index + 1);
        }


        private string Aggregate(string text, string refs)
        {
            // The separator is appended before the dot-stripping step. For example, "T.Row_<two
            // ids>" gives "Row" followed by the separator.
            return text + Id2RemovedDetailed(Id2RemovedFetailed2(refs) + Localization.Separator);
        }


        private bool HasValue => !string.IsNullOrEmpty(value);
    }
}
