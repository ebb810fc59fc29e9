/*
 * Keeps a user-chosen order of a table's data columns as a list of column ids in the editor
 * settings model, stored under the table id. Sort applies that order to the rows table's columns.
 * Gui shows the columns in stored order with up and down buttons, and each move saves the whole
 * sequence. Storing an empty list, as Reset does, switches the order off, and OnChange lets the
 * owner redraw.
 */
using System;
using System.Collections.Generic;
using UnityEditor;
using UnityEngine;

namespace BansheeGz.BGDatabase.Editor
{
    /// <summary>Custom order of the columns (fields, reverse relations) of the rows table of a table</summary>
    public class BGEntityColumnOrder
    {
        private const string Description = "Order of the columns in the rows table";
        private const string ResetOrder = "Reset order";

        private readonly BGMetaEntity meta;
        private readonly BGScrollView scrollView = new BGScrollView();

        public Action OnChange { get; set; }

        public bool On => !BGUtil.IsEmpty(BGSettingsEditor.Model.GetFieldsOrderList(meta.Id));

        public BGEntityColumnOrder(BGMetaEntity meta)
        {
            this.meta = meta;
        }

        /// <summary>Puts the ordered columns in the stored order; the places of the other columns stay as they are</summary>
        public void Sort(List<BGTableEntitiesColumn> columns)
        {
            var order = BGSettingsEditor.Model.GetFieldsOrderList(meta.Id);
            if (BGUtil.IsEmpty(order)) return;
            var places = new List<int>();
            var ordered = new List<BGTableEntitiesColumn>();
            for (var i = 0; i < columns.Count; i++)
            {
                // Columns absent from the stored list keep their slots; only the slots of listed
                // columns are refilled.
                if (!order.Contains(columns[i].ColumnId)) continue;
                places.Add(i);
                ordered.Add(columns[i]);
            }

            // Example: columns [A, X, B] with order [B, A] give places [0, 2] and, after sorting,
            // ordered [B, A], so the list becomes [B, X, A].
            ordered.Sort((column1, column2) => order.IndexOf(column1.ColumnId).CompareTo(order.IndexOf(column2.ColumnId)));
            for (var i = 0; i < places.Count; i++) columns[places[i]] = ordered[i];
        }

        public void Gui()
        {
            BGEditorUtility.HelpBox(Description, MessageType.Info);
            using (BGUsingEditor.DisableGUI(!On))
            {
                if (BGEditorUtility.Button(ResetOrder))
                {
                    BGSettingsEditor.Model.SetFieldsOrderList(meta.Id, new List<string>());
                    OnChange?.Invoke();
                }
            }

            var columns = OrderedColumns();
            scrollView.Gui(() =>
            {
                for (var i = 0; i < columns.Count; i++)
                {
                    // The loop variable is copied so that each row's closure keeps its own index.
                    var index = i;
                    BGEditorUtility.Horizontal(() =>
                    {
                        GUILayout.Label(columns[index].Name, BGStyle.CellLB, GUILayout.Height(BGEditorUtility.MinRowHeight));
                        using (BGUsingEditor.DisableGUI(index == 0))
                        {
                            if (GUILayout.Button("", BGStyle.ButtonMoveUp, BGEditorUtility.OptionsMinRect)) Move(columns, index, index - 1);
                        }

                        using (BGUsingEditor.DisableGUI(index == columns.Count - 1))
                        {
                            if (GUILayout.Button("", BGStyle.ButtonMoveDown, BGEditorUtility.OptionsMinRect)) Move(columns, index, index + 1);
                        }
                    });
                }
            }, false, false);
        }

        private List<BGEntityColumnReference> OrderedColumns()
        {
            var columns = BGEntityColumnReference.DataColumns(meta);
            var order = BGSettingsEditor.Model.GetFieldsOrderList(meta.Id);
            if (BGUtil.IsEmpty(order)) return columns;
            // Listed columns come first in stored order and the rest follow in DataColumns order;
            // ids of columns that no longer exist are ignored.
            var unordered = columns.FindAll(column => !order.Contains(column.ColumnId));
            var result = columns.FindAll(column => order.Contains(column.ColumnId));
            result.Sort((column1, column2) => order.IndexOf(column1.ColumnId).CompareTo(order.IndexOf(column2.ColumnId)));
            result.AddRange(unordered);
            return result;
        }

        private void Move(List<BGEntityColumnReference> columns, int from, int to)
        {
            (columns[from], columns[to]) = (columns[to], columns[from]);
            // The full visible sequence is saved, not just the swapped pair, so after one move
            // every data column has a stored position.
            BGSettingsEditor.Model.SetFieldsOrderList(meta.Id, columns.ConvertAll(column => column.ColumnId));
            OnChange?.Invoke();
            // ExitGUI ends this GUI pass, because the columns list being drawn was just changed.
            GUIUtility.ExitGUI();
        }
    }
}
