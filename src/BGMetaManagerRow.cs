/*
 * Editor handling for plain row tables, giving an ordinary entity meta pane and a BGTableRow grid
 * as the entity view.
 */
namespace BansheeGz.BGDatabase.Editor
{
    public class BGMetaManagerRow : BGMetaManagerA
    {
        public override string MetaTypeName => "Row";

        public override BGPaneMeta GetMetaView(BGMetaEntity meta)
        {
            return new BGPaneEntityMeta(meta);
        }

        public override BGView GetEntityView(BGMetaEntity meta, BGEntityViewContext entityViewContext)
        {
            return new BGTableRow(meta, entityViewContext);
        }
    }
}
