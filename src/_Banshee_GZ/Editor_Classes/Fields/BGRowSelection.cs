using System;
using System.Collections.Generic;
using System.Linq;

namespace BansheeGz.BGDatabase.Editor
{
    /// <summary>
    /// Selected rows of a table, by row index (for lists whose items may repeat). The table sets CurrentRow while it draws a row,
    /// so the selection column (ColumnGui) and IsSelected(row) act on that row.
    /// </summary>
    public class BGRowSelection : BGTableSelectionA<object>
    {
        private readonly Func<int> rowsCount;
        private readonly HashSet<int> rows = new HashSet<int>();
        protected int currentRow = -1;

        /// <summary>True while the table itself is drawn</summary>
        public bool InTableGui;

        public BGRowSelection(Func<int> rowsCount)
        {
            this.rowsCount = rowsCount;
        }

        public int CurrentRow
        {
            set => currentRow = value;
        }

        public override int Count => rows.Count;

        /// <summary>Call before the table is drawn: forgets rows that are gone</summary>
        public void OnGui()
        {
            var count = rowsCount();
            rows.RemoveWhere(row => row >= count);
            if (InTableGui) currentRow = -1;
        }

        public bool IsSelected(int row)
        {
            return rows.Contains(row);
        }

        public override bool IsSelected(object row)
        {
            return IsSelected(currentRow);
        }

        public override bool Add(object row)
        {
            return currentRow >= 0 && rows.Add(currentRow);
        }

        public override bool Remove(object row)
        {
            return rows.Remove(currentRow);
        }

        public override void Clear()
        {
            rows.Clear();
            FireSelectionChangedEvent();
        }

        public void DeselectAll()
        {
            Clear();
        }

        /// <summary>Two rows swapped places: their selection goes with them</summary>
        public void TableMoved(int row1, int row2)
        {
            var selected1 = rows.Remove(row1);
            var selected2 = rows.Remove(row2);
            if (selected1) rows.Add(row2);
            if (selected2) rows.Add(row1);
        }

        /// <summary>A row was removed: the rows below it move up</summary>
        public void Forget(int row)
        {
            var below = rows.Where(each => each > row).ToList();
            rows.Remove(row);
            foreach (var each in below) rows.Remove(each);
            foreach (var each in below) rows.Add(each - 1);
        }
    }
}
