/*
 * Tracks which tree rows fall inside the scrolled viewport while nodes render in order, so only
 * those rows are drawn. Each node calls ProcessNode before CurrentRow advances. The state moves
 * from Header to ShowingData at the first row at or past the offset, then to Footer once a row
 * passes the limit. Footer rows are counted so the caller can reserve their height.
 */
using System;
using UnityEngine;

namespace BansheeGz.BGDatabase.Editor
{
    public class BGTreeRenderViewportContext : BGTreeRenderContext
    {
        public readonly int viewPortOffset;
        public readonly int viewPortLimit;
        public int viewPortFooter;
        
        public ViewPortState state;

        /// <summary>
        /// Example: with start 10 and end 25 the count is 15. With no end yet, it counts the rows
        /// from start up to CurrentRow. With no start it is 0.
        /// </summary>
        public int VisibleCount =>visibleStart == -1?0: visibleEnd == -1? CurrentRow - visibleStart: visibleEnd - visibleStart;

        public BGTreeRenderViewportContext(int offset, int limit, ViewPortState state)
        {
            viewPortOffset = offset;
            viewPortLimit = limit;
            this.state = state;
        }

        public int visibleStart = -1;
        public int visibleEnd = -1;

        public void ProcessNode<T>(BGTreeNode<T> node) where T:BGObjectWithNameI
        {
            switch (state)
            {
                case ViewPortState.Header:
                    if (CurrentRow >= viewPortOffset)
                    {
                        visibleStart = CurrentRow;
                        state = ViewPortState.ShowingData;
                        if (CurrentRow > 0)
                        {
                            // Reserves the height of all skipped header rows in one space, so the
                            // scroll content keeps its full length.
                            GUILayout.Space(CurrentRow * BGEditorUtility.MinRowHeight);
                        }
                        break;
                    }

                    return;
                    
                case ViewPortState.ShowingData:
                    // The strict comparison still draws the row whose index equals the limit.
                    if (CurrentRow > viewPortLimit)
                    {
                        visibleEnd = CurrentRow;
                        state = ViewPortState.Footer;
                        viewPortFooter++;
                        break;
                    }
                    return;
                    
                case ViewPortState.Footer:
                    viewPortFooter++;
                    return;
                    
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        public void Complete()
        {
            // The end is set here only when no row reached the footer.
            if (state == ViewPortState.ShowingData)
            {
                visibleEnd = CurrentRow;
            } 
        }


        public enum ViewPortState
        {
            Header,
            ShowingData,
            Footer,
        }

    }
}
