/*
 * Lays out the field coloring tab with a BGColoringFieldTree on the left, 320 pixels wide, and a
 * BGColoringFieldPane on the right that subscribes to the tree's selection. The tree's height
 * leaves three rows of the window, and the split leaves 1.5.
 */
namespace BansheeGz.BGDatabase.Editor
{
    public class BGColoringFieldView : BGView
    {
        private readonly BGSplitPane<BGView, BGView> split;
        private readonly BGColoringFieldTree tree;
        private readonly BGColoringFieldPane fieldView;

        public BGColoringFieldView(BGColoringWindow window)
        {
            tree = new BGColoringFieldTree
                {HeightProvider = () => (int) window.position.height - BGEditorUtility.MinRowHeight * 3};
            fieldView = new BGColoringFieldPane(window, tree);
            split = new BGSplitPane<BGView, BGView>(tree, fieldView)
            {
                Window = window,
                HeightGetter = () => (int) window.position.height - BGEditorUtility.MinRowHeight * 1.5f
            };
            split.SetLeftWidth(320);
        }


        public override void Gui() => split.Gui();
    }
}
