/*
 * Moves a meta one slot earlier in the repo order by swapping it with its neighbour.
 */
namespace BansheeGz.BGDatabase.Editor
{
    public class BGMetaToolMoveUp : BGMetaToolA
    {
        public override string Name { get { return Resource.Editor_metaMenu_moveUp; } }
        public override void Run(BGMetaEntity meta, UnityEngine.Vector2 currentMousePosition)
        {
            // Index 0 has no earlier neighbour, so only a message is shown.
            if (BGEditorUtility.ShowInfo(meta.Index == 0, Resource.Editor_reorder_popup_table_metasMoveUp_problem)) return;
            meta.Repo.SwapMetas(meta.Index, meta.Index - 1);
            RefreshStructure(null);
        }
    }
}
