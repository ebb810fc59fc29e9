using System;

namespace BansheeGz.BGDatabase.Editor
{
    /// <summary>Row selection of a table that does not report its current row: the rows are counted as their checkboxes are drawn</summary>
    public class BGCheckbox : BGRowSelection
    {
        public BGCheckbox(Func<int> rowsCount) : base(rowsCount)
        {
        }

        /// <summary>True while the table is drawn, so each checkbox drawn is the next row</summary>
        public bool CanCountCheck
        {
            set => InTableGui = value;
        }

        /// <summary>Call before the table is drawn</summary>
        public void Check()
        {
            OnGui();
        }

        public new void ColumnGui(object row, BGFieldViewContext context, bool last)
        {
            if (InTableGui) currentRow++;
            base.ColumnGui(row, context, last);
        }

        public void Swap(int row1, int row2)
        {
            TableMoved(row1, row2);
        }

        public void ClearSelection()
        {
            DeselectAll();
        }
    }
}
