/*
 * Stacks child views in a vertical group, optionally inside its own scroll view whose position
 * lasts across GUI passes. Layout options given to the options constructor are passed to the
 * vertical group; the other constructors leave them null.
 */
using BansheeGz.BGDatabase;

namespace BansheeGz.BGDatabase.Editor
{
    public class BGVerticalPane: BGLayoutPane
    {
        public BGVerticalPane()
        {
        }

        public BGVerticalPane(BGView view)
        {
            Add(view);
        }

        private readonly UnityEngine.GUILayoutOption[] options;

        public BGVerticalPane(params UnityEngine.GUILayoutOption[] options)
        {
            this.options = options;
        }

        /// <summary>
        /// Read on every Gui call, so scrolling can be turned on or off between passes.
        /// </summary>
        public bool UseScrollView;
        
        private readonly BGScrollView scrollView = new BGScrollView();
        
        public override void Gui()
        {
            BGEditorUtility.Vertical(VerticalGui, options);
        }

        private void ChildrenGui()
        {
            Children.ForEach(a => a.Gui());                       
        }

        private void VerticalGui()
        {
            if (UseScrollView) scrollView.Gui(ChildrenGui, false, false);
            else ChildrenGui();
        }
    }
}
