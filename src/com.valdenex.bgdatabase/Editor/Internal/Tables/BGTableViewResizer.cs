/*
 * Resizes a table column when the user drags an 8-pixel strip centred on the right edge of the
 * column's header rect. Drag start records the column and its width, and each drag step sets the
 * width to that start width plus the drag offset.
 */
using UnityEngine;

namespace BansheeGz.BGDatabase.Editor
{
    public class BGTableViewResizer<T>
    {
        private readonly BGResizer resizer;

        private float lastWidth;
        private BGTableView<T>.Column lastColumn;

        public BGTableViewResizer()
        {
            resizer = new BGResizer(true, false);
        }


        public bool Process(BGTableView<T>.Column column, Rect lastRect)
        {
            resizer.Process(new Rect(lastRect.xMax - 4, lastRect.y, 8, lastRect.height), x =>
                {
                    lastWidth = column.Width;
                    lastColumn = column;
                }
                ,
                (x) =>
                {
                    if (lastColumn != column) return;
                    var newWidth = lastWidth + x;
                    // Example: a start width of 60 dragged by -25 gives 35, so the width is left
                    // unchanged.
                    if (newWidth <= 40) return;

                    column.Width = (int)newWidth;
                    GUIUtility.ExitGUI();
                });
            return resizer.Active;
        }

        public void CheckCancellation()
        {
            resizer.CheckCancellation();
        }
    }
}
