/*
 * Moves keyboard focus between the cells of an editor table on Ctrl+arrow, spread over several
 * IMGUI passes. A state machine goes from Default to Layout once a repaint has been seen. In
 * Layout it records, for each cell, the range of control ids drawn between Before and After. In
 * Focus it names each cell's control, and on the next layout event it finds the cell containing
 * the control that had focus at the start and focuses the neighbouring cell, wrapping at the
 * edges. Callers wrap each cell in Before/After(field, entity) and call After() once per pass
 * until it returns true. Rows and columns are numbered by entity and field ids in first-seen
 * order.
 */
namespace BansheeGz.BGDatabase.Editor
{
    using System;
    using System.Collections.Generic;
    using UnityEditor;
    using UnityEngine;

    //--------------------------------------------------------------------
    public class BGKeyboardNavigation
    {
        public enum Direction
        {
            Up, Down, Right, Left
        }

        //----------------------------------------------------------------
        private enum State
        {
            Default, Layout, Focus
        }

        //----------------------------------------------------------------
        private class Cell
        {
            /// <summary>
            /// Predicted first control id of the cell: one past the last id issued before the cell
            /// was drawn.
            /// </summary>
            internal readonly int StartControlId;
            /// <summary>
            /// Exclusive end, overwritten by After(field, entity) with one past the last id issued
            /// inside the cell. TryFindCurrent tests the half-open range [Start, End).
            /// </summary>
            internal int EndControlId;
            internal readonly BGField Field;
            internal readonly BGEntity Entity;

            public Cell(int startControlId, int endControlId, BGField field, BGEntity e)
            {
                StartControlId = startControlId;
                EndControlId = endControlId;
                Field = field;
                Entity = e;
            }
        }

        //----------------------------------------------------------------
        private readonly Direction direction;
        private readonly EditorWindow editorWindow;

        private State state;
        /// <summary>
        /// Field id to column, and entity id to row (next map), both in the order first met during
        /// recording.
        /// </summary>
        private readonly Dictionary<BGId, int> columnIndexes = new Dictionary<BGId, int>();
        private readonly Dictionary<BGId, int> rowIndexes = new Dictionary<BGId, int>();
        private readonly BGKeyboardNavigationData<Cell> navigationData = new BGKeyboardNavigationData<Cell>();

        /// <summary>
        /// Control id that had keyboard focus when Ctrl+arrow was pressed; it identifies the
        /// starting cell.
        /// </summary>
        private readonly int keyboardControl;

        //----------------------------------------------------------------
        public BGKeyboardNavigation(EditorWindow window, Direction direction, int keyboardControl)
        {
            this.direction = direction;
            editorWindow = window;
            this.keyboardControl = keyboardControl;
            state = State.Default;
        }

        //----------------------------------------------------------------
        public void Before(BGField field, BGEntity entity)
        {
            switch (state)
            {
                case State.Focus:
                    // In Focus the indexes are only looked up, never added. Each cell's next
                    // control gets a row/column name that TransferFocus later passes to
                    // FocusTextInControl.
                    var columnIndex = GetIndex(field);
                    GUI.SetNextControlName(Name(GetIndex(entity), columnIndex));
                    break;
                case State.Layout:
                    // Cells are recorded only on layout events, so the grid is built from one
                    // consistent layout pass.
                    if (!BGEditorUtility.EventIsLayout)
                        break;

                    // Unlike GetIndex, these lookups add unseen ids, which grows the grid by one
                    // row or column.
                    var controlIndex = FieldIndex(field);
                    var rowIndex = EntityIndex(entity);

                    navigationData[rowIndex, controlIndex] =
                        new Cell(
                            BGLastControlIdProvider.LastControlId + 1,
                            1,
                            field,
                            entity);

                    break;
                default:
                    return;
            }
        }

        //----------------------------------------------------------------
        public void After(BGField field, BGEntity entity)
        {
            if (state != State.Layout || !BGEditorUtility.EventIsLayout)
                return;

            var columnIndex = GetIndex(field);
            var rowIndex = GetIndex(entity);

            // The lookup succeeds because Before added both ids earlier in the same layout event.
            navigationData[rowIndex, columnIndex].EndControlId = BGLastControlIdProvider.LastControlId + 1;
        }

        //----------------------------------------------------------------
        //true - nav done
        public bool After()
        {
            // Requests another pass even without user input, so the state machine keeps advancing.
            editorWindow.Repaint();

            switch (state)
            {
                case State.Default:
                    // Recording begins only after a repaint, so the next pass, starting with its
                    // layout event, is recorded whole.
                    if (BGEditorUtility.EventIsRepaint)
                        state = State.Layout;
                    return false;
                case State.Layout:
                    state = State.Focus;
                    return false;
                case State.Focus:
                    // Focus is moved on the first layout event after the cells were named.
                    // Navigation reports done even when the starting cell was not found.
                    if (BGEditorUtility.EventIsLayout)
                    {
                        if (TryFindCurrent(out var row, out var column))
                            TransferFocus(row, column);
                        return true;
                    }
                    return false;
                default:
                    return true;
            }
        }

        //----------------------------------------------------------------
        public void TransferFocus(int row, int column)
        {
            int rowNew, columnNew;

            // Edges wrap around. For example, with 5 rows, Up from row 0 goes to row 4 and Down
            // from row 4 goes to row 0; Right from the last column goes to column 0.
            switch (direction)
            {
                case Direction.Up:
                    columnNew = column;
                    if (row > 0)
                        rowNew = row - 1;
                    else
                        rowNew = navigationData.Rows - 1;
                    break;
                case Direction.Down:
                    columnNew = column;
                    if (row < navigationData.Rows - 1)
                        rowNew = row + 1;
                    else
                        rowNew = 0;
                    break;

                case Direction.Right:
                    rowNew = row;
                    if (column < navigationData.Columns - 1)
                        columnNew = column + 1;
                    else
                        columnNew = 0;
                    break;
                case Direction.Left:
                    rowNew = row;
                    if (column > 0)
                        columnNew = column - 1;
                    else
                        columnNew = navigationData.Columns - 1;
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }

            // Rows-1 or Columns-1 is -1 when that dimension is empty, so nothing is focused.
            if (rowNew < 0 || columnNew < 0)
                return;

            // Sets the raw control id first, then focuses by name so text fields also enter text
            // editing.
            GUIUtility.keyboardControl = navigationData[rowNew, columnNew].StartControlId;
            EditorGUI.FocusTextInControl(Name(rowNew, columnNew));
        }


        //----------------------------------------------------------------
        private static string Name(int row, int column)
        {
            // Builds a name from the row and column; for example, row 2, column 3 gives the
            // preset-chooser prefix, 2, the cell separator, then 3.
            return BGTexts.Instance.FieldPresetChooserControlCommon + row + BGTexts.Instance.CellCommon + column;
        }

        //----------------------------------------------------------------
        private bool TryFindCurrent(out int row, out int column)
        {
            // Both stay 0 when no cell holds the focused control.
            row = column = 0;

            for (var i = 0; i < navigationData.Rows; i++)
            {
                for (var j = 0; j < navigationData.Columns; j++)
                {
                    var cell = navigationData[i, j];
                    // A cell matches when Start <= keyboardControl < End; for example, a cell
                    // spanning 40 to 44 contains control 42 but not 44.
                    if (cell.StartControlId > keyboardControl || cell.EndControlId <= keyboardControl)
                        continue;

                    row = i;
                    column = j;
                    return true;
                }
            }

            return false;
        }

        //----------------------------------------------------------------
        private int FieldIndex(BGField field)
        {
            return GetIndex(columnIndexes, field.Id);
        }


        //----------------------------------------------------------------
        private int EntityIndex(BGEntity entity)
        {
            return GetIndex(rowIndexes, entity.Id);
        }

        //----------------------------------------------------------------
        private int GetIndex(BGField field)
        {
            return FindIndex(columnIndexes, field.Id);
        }

        //----------------------------------------------------------------
        private int GetIndex(BGEntity entity)
        {
            return FindIndex(rowIndexes, entity.Id);
        }

        //----------------------------------------------------------------
        private static int GetIndex(Dictionary<BGId, int> d, BGId id)
        {
            // Ids are numbered in first-seen order; for example, ids A, B, A yield 0, 1, 0.
            if (d.TryGetValue(id, out var result))
                return result;

            result = d.Count;
            d.Add(id, result);
            return result;
        }

        //----------------------------------------------------------------
        private static int FindIndex(Dictionary<BGId, int> d, BGId id)
        {
            // Returns -1 for an unseen id and never adds it.
            return d.GetValueOrDefault(id, -1);
        }
    }
}
