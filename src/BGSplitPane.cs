/*
 * Lays out two child views side by side with a draggable divider, the left pane's width kept in a
 * field and applied through a fixed-width style. Each Gui pass works out a pane height, draws the
 * left view, then the resizer, then the right view when one is set. A drag adds its offset to the
 * width saved when the drag began and ignores widths below the minimum. Dispose also disposes both
 * child views.
 */
using System;
using UnityEditor;
using UnityEngine;

namespace BansheeGz.BGDatabase.Editor
{
    public partial class BGSplitPane<L, R> : BGView where L : BGView where R : BGView
    {
        private const float minSideWidth = 80;
        private const float resizerWidth = 8;

        /// <summary>
        /// Starting left width; subclasses that override GetLeftWidth and SetLeftWidth can keep the
        /// width elsewhere and leave this field unused.
        /// </summary>
        private float width = 300;

        public L LeftView;

        public R RightView;

        /// <summary>
        /// fixedWidth of this style is what actually sizes the left pane, so it has to be refreshed
        /// after every width change or the pane keeps its old width.
        /// </summary>
        private GUIStyle left;
        private GUIStyle right;
        private readonly BGResizer resizer;
        public EditorWindow Window;
        /// <summary>
        /// Width captured when a drag starts; each drag offset is added to this value rather than
        /// to the current width.
        /// </summary>
        private float savedWidth;
        /// <summary>
        /// When set, supplies the pane height instead of the window-based calculation.
        /// </summary>
        public Func<float> HeightGetter;

        internal BGSplitPane(L leftView, R rightView)
        {
            LeftView = leftView;
            RightView = rightView;

            resizer = new BGResizer(false, false);
            left = new GUIStyle {fixedWidth = GetLeftWidth()};
            right = new GUIStyle();
        }

        public override void Gui()
        {
            float height;

            if (HeightGetter == null)
            {
                // Example: a window 600 high with the last laid-out rect ending at 100 gives 600 -
                // 100 - 42 = 458; BGRepoWindow.Instance is used when Window is not set.
                height = (Window ?? BGRepoWindow.Instance).position.height -
                         GUILayoutUtility.GetLastRect().yMax -
                         42;
            }
            else
            {
                height = HeightGetter();
            }

            BGEditorUtility.Horizontal(() =>
            {
                //left pane               
                BGEditorUtility.Vertical(left, LeftView.Gui, GUILayout.Height(height));

                //resizer
                //needed because there is some feedback - changing the width making resizer success on next iteration, changing values all over.
                //so, once you start resizing, the width is taken from the saved value
                resizer.Process((int) resizerWidth, height, x => savedWidth = GetLeftWidth(), dx =>
                {
                    // Example: saved width 300 and dx -250 gives 50, below the 80 minimum, so
                    // nothing changes; dx -200 gives 100 and is applied.
                    var newWidth = savedWidth + dx;
                    if (newWidth >= minSideWidth)
                    {
                        SetLeftWidth(newWidth);
                        left.fixedWidth = GetLeftWidth();
                        // Ends the current GUI pass after the width change, so the next pass lays
                        // out both panes with the new width.
                        GUIUtility.ExitGUI();
                    }
                });

                //right pane
                if (RightView != null) BGEditorUtility.Vertical(right, RightView.Gui, GUILayout.ExpandWidth(true), GUILayout.Height(height));
            });
        }

        public virtual float GetLeftWidth()
        {
            return width;
        }

        public virtual void SetLeftWidth(float width)
        {
            this.width = width;
        }

        public override void Dispose()
        {
            base.Dispose();
            LeftView?.Dispose();
            RightView?.Dispose();
        }
    }
}
