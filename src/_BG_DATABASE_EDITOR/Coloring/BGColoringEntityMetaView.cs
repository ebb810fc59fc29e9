/*
 * Lays out the entity coloring tab as a split pane. An entity list sits on the left, 180 pixels
 * wide, and a detail pane on the right listens to the list's selection. Heights follow the
 * window's current height, and the split leaves 1.5 rows.
 */
namespace BansheeGz.BGDatabase.Editor
{
    public class BGColoringEntityMetaView : BGView
    {
        private BGListView<BGMetaEntity> listView;
        private BGSplitPane<BGView, BGView> split;
        private BGColoringEntityMetaPane detailView;

        public BGColoringEntityMetaView(BGColoringWindow window) 
        {
            listView = new BGColoringEntityMetaList
                {HeightProvider = () => (int) window.position.height};
            detailView = new BGColoringEntityMetaPane(listView, window);
            split = new BGSplitPane<BGView, BGView>(listView, detailView)
            {
                Window = window,
                HeightGetter = () => (int) window.position.height - BGEditorUtility.MinRowHeight * 1.5f
            };
            split.SetLeftWidth(180);
        }


        public override void Gui() => split.Gui();
    }
}
