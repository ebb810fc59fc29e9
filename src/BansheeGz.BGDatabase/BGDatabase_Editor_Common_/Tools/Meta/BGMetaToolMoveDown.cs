/*
 * Moves a meta one slot later in the repo order by swapping it with its neighbour.
 */
namespace BansheeGz.BGDatabase.Editor
{
    public class BGMetaToolMoveDown : BGMetaToolA
    {
        public override string Name { get { return Resource.Editor_metaMenu_moveDown; } }
        public override void Run(BGMetaEntity meta, UnityEngine.Vector2 currentMousePosition)
        {
            // The last meta has no next neighbour, so only an info message is shown.
            if (BGEditorUtility.ShowInfo(meta.Index == meta.Repo.CountMeta - 1, Resource.Editor_reorder_popup_table_metasMoveDown_problem)) return;
            meta.Repo.SwapMetas(meta.Index, meta.Index + 1);
            RefreshStructure(null);
        }
    }
}
