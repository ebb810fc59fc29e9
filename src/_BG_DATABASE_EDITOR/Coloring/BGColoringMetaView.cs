/*
 * Lays out the meta coloring tab with a BGColoringMetaList on the left, 180 pixels wide, and a
 * BGColoringMetaPane on the right that takes the list's selections. Heights follow the window's
 * current height.
 */
namespace BansheeGz.BGDatabase.Editor
{
    public class BGColoringMetaView : BGView
    {
        private BGListView<BGMetaEntity> listView;
        private BGSplitPane<BGView, BGView> split;
        private BGColoringMetaPane detailView;

        public BGColoringMetaView(BGColoringWindow window)
        {
            listView = new BGColoringMetaList {HeightProvider = () => (int) window.position.height};
            detailView = new BGColoringMetaPane(listView);
            split = new BGSplitPane<BGView, BGView>(listView, detailView)
            {
                Window = window,
                HeightGetter = () => (int) window.position.height- BGEditorUtility.MinRowHeight*1.5f
            };
            split.SetLeftWidth(180);
        }


        public override void Gui() => split.Gui();
    }
}
