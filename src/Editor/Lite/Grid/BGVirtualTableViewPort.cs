using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/*
 * Manages visible viewport for table grid
 * Due to this we are able to show contents with pretty much unlimited columns, rows and cell size 
 */
namespace BansheeGz.BGDatabase.Editor
{
    public class BGVirtualTableViewPort
    {
        // affects header viewport calculation: Avoid issues when cell has dynamic size - attempt to ignore dynamic size
        private static readonly int virtualTopPaddingDelta = BGEditorUtility.MinRowHeight * 3;

        //from..to range
        public int fromRow, toRow, fromColumn, toColumn;

        //spaces to add around to compensate. Top/Bottom - in pixels, Left/Right - in columns count
        public int spaceTop, spaceBottom, spaceLeft, spaceRight;


        //viewport dimentions (ignoring pinned left columns)
        public float viewPortWidth, viewPortHeight;

        //total width/height of grid
        public float totalWidth, totalHeight;

        //dependency to scroll view and callback
        private readonly BGScrollView scrollView;
        private readonly Action action;

        private Vector2 position;

        public float pinnedWidth;

        public BGVirtualTableViewPort(BGScrollView dataScrollView, Action resetAction)
        {
            scrollView = dataScrollView;
            action = resetAction;
        }

        /**
         * resets 'visible area'
         */
        public void Reset(float rowHeight, float viewPortWidth, float viewPortHeight, List<BGTableEntitiesColumn> columns, List<BGTableEntitiesColumn> pinnedColumns, int dataCount)
        {
            // Recomputed only on Layout, so the following Repaint draws the same row and column
            // range and the layout stays consistent.
            if (!BGEditorUtility.EventIsLayout) return;

            //first iteration - did not perform calculations so far - pinned columns has no 'width' info - so we assume they do not take any space and visible area is max
            //second iteration - we know width of pinned columns
            pinnedWidth = 0;
            // Pinned widths are subtracted from the scrollable width. On the first pass those
            // widths may still be 0, which leaves the full width.
            if (pinnedColumns.Count > 0)
                foreach (var w in pinnedColumns.Select(a => a.column.Width))
                {
                    pinnedWidth += w;
                    viewPortWidth -= w;
                }

            this.viewPortWidth = viewPortWidth;
            this.viewPortHeight = viewPortHeight;

            //prev range - to see if there are changes
            var fromRowPrev = fromRow;
            var toRowPrev = toRow;
            var fromColumnPrev = fromColumn;
            var toColumnPrev = toColumn;

            //update viewport if current position falls out of valid range
            var scrollPosition = scrollView.Position;

            //visible rows range, extended by padding
            fromRow = Mathf.FloorToInt((scrollPosition.y - 1 - virtualTopPaddingDelta) / rowHeight);
            if (fromRow < 0) fromRow = 0;

            spaceTop = Mathf.FloorToInt(fromRow * rowHeight);

            // Same example with viewport height 400 gives toRow=ceil(1460/20)=73. It is not
            // clamped to dataCount, so spaceBottom is 0 past the end.
            toRow = Mathf.CeilToInt((scrollPosition.y + viewPortHeight + virtualTopPaddingDelta) / rowHeight);

            spaceBottom = dataCount <= toRow ? 0 : Mathf.FloorToInt((dataCount - toRow) * rowHeight);

            totalHeight = rowHeight * dataCount;

            //ignore pinned columns
            var accWidth = 0f;
            fromColumn = -1;
            toColumn = -1;
            var xMax = scrollPosition.x + viewPortWidth;

            //templ variable to keep column right before the edge to calculate width
            var toColWidth = 0f;
            for (var index = 0; index < columns.Count; index++)
            {
                var entitiesColumn = columns[index].column;
                // Hidden columns add no width, but the indexes still count them.
                if (entitiesColumn.IsHidden != null && entitiesColumn.IsHidden()) continue;
                float accRight = accWidth + entitiesColumn.Width;
                if (fromColumn == -1 && accRight > scrollPosition.x)
                {
                    fromColumn = index;
                    spaceLeft = Mathf.FloorToInt(accWidth);
                }

                if (toColumn == -1 && fromColumn != -1 && accRight > xMax)
                {
                    // toColumn is exclusive. index+1 keeps the column that crosses the right edge.
                    toColumn = index + 1;
                    toColWidth = accRight;
                }

                accWidth = accRight;
            }

            totalWidth = accWidth;

            // spaceRight is the width of all columns after the one crossing the right edge.
            if (accWidth > toColWidth)
                spaceRight = Mathf.FloorToInt(accWidth - toColWidth);
            else
                spaceRight = 0;

            // No column reaches the scroll x (for example, no visible columns), so start from the
            // first one.
            if (fromColumn == -1)
            {
                fromColumn = 0;
                spaceLeft = 0;
            }

            // No column crosses the right edge, so everything to the end is shown and no right
            // spacer is needed.
            if (toColumn == -1)
            {
                toColumn = columns.Count;
                spaceRight = 0;
            }

            // The callback fires only when the visible range changed.
            if (fromColumnPrev != fromColumn || fromRowPrev != fromRow || toRowPrev != toRow || toColumnPrev != toColumn)
                action();
        }
    }
}
