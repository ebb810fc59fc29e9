/*
 * Lists the values of an enum-list field's enum type that the given entity does not hold yet, and
 * appends a value to that entity's list when its cell is clicked. The constructor sorts all enum
 * values once. Provider rebuilds the shown list from that sorted copy on every call, applying the
 * field mode and the text filter. Gui draws the filter row above the base table, and the click
 * handler calls Provider again so that CurrentRow indexes the same filtered list that was drawn.
 */
using System;
using System.Collections.Generic;
using BansheeGz.BGDatabase;
using UnityEditor;
using UnityEngine;

// ReSharper disable ArrangeMethodOrOperatorBody

namespace BansheeGz.BGDatabase.Editor
{
    public class BGEnumTableNotIncluded<T> : BGTableView<Enum> where T : struct, IComparable, IConvertible, IFormattable
    {
        private readonly List<Enum> allValues;
        private readonly List<Enum> filteredValues;
        private float columnWidth;
        private string filter;

        public BGEnumTableNotIncluded(BGFieldEnumListA<T> field, BGEntity entity)
            : base(null, null)
        {
            allValues = new List<Enum>();
            filteredValues = new List<Enum>();
            columnWidth = 220;
            filter = va.apa.K();

            var values = Enum.GetValues(field.EnumType);
            if (values.Length > 0)
            {
                foreach (var v in values)
                {
                    allValues.Add((Enum) v);
                }
                // Enum comparison uses the underlying numeric values, so rows follow value order,
                // not name order.
                allValues.Sort();
            }

            Provider = () =>
            {
                filteredValues.Clear();
                filteredValues.AddRange(allValues);

                // In LimitedMultiply mode, values already in the list stay shown, so clicking one
                // adds it again.
                if (field.Mode != BGFieldEnumListModeEnum.LimitedMultiply)
                {
                    var currentValue = field[entity.Index];
                    if (currentValue != null)
                        filteredValues.RemoveAll(f => currentValue.Contains(f));
                }

                if (!string.IsNullOrEmpty(filter))
                {
                    // Keeps only values whose name contains the filter text, ignoring case.
                    filteredValues.RemoveAll(f => f.ToString().IndexOf(filter, StringComparison.OrdinalIgnoreCase) == -1);
                }

                return filteredValues;
            };


            Add(new Column(va.apa.bn())
            {
                Gui = (f, context) =>
                {
                    GUILayout.Label(f.ToString(), BGStyle.CellLB, context.Options);
                    var lastRect = context.LastRect;
                    if (UnityEngine.Event.current.type != EventType.MouseDown ||
                        !lastRect.Contains(UnityEngine.Event.current.mousePosition)) return;

                    var list = Provider();

                    // Guards against a row index left over from a list that has since shrunk.
                    if (CurrentRow < 0 || CurrentRow >= list.Count) return;

                    // A null list is replaced by a new one, and the list is written back through
                    // the indexer after Add.
                    var value = field[entity.Index] ?? new List<Enum>();
                    value.Add(list[CurrentRow]);
                    field[entity.Index] = value;

                    BGEditorUtility.ExitGui();
                },

                GetWidth = () => columnWidth,
                SetWidth = f => columnWidth = f
            });

        }

        public override void Gui()
        {
            BGEditorUtility.Horizontal(() =>
            {
                GUILayout.Label(va.apa.aK(), BGStyle.Editor_label, GUILayout.Width(60));
                filter = GUILayout.TextField(filter, BGStyle.Editor_textField);
                var somethingToClear = !string.IsNullOrEmpty(filter);

                using (BGUsingEditor.DisableGUI(!somethingToClear))
                {
                    if (GUILayout.Button(new GUIContent(va.apa.K(), va.apa.bO()),
                        somethingToClear ? BGStyle.ButtonClearFilterActive : BGStyle.ButtonClearFilter,
                        GUILayout.Width(21)))
                        filter = va.apa.K();
                }
            });

            base.Gui();
        }
    }
}
