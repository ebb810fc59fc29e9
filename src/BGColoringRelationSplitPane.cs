/*
 * Pairs the related table's row list, 160 px on the left, with the relation color pane;
 * ShowRelationGui compares the public model and meta to decide when to rebuild it.
 */
namespace BansheeGz.BGDatabase.Editor
{
	public class BGColoringRelationSplitPane : BGSplitPane<BGColoringRelationList, BGColoringRelationPane>
	{
		public BGMetaEntity meta;
		public BGColoringModelCell model;

		internal BGColoringRelationSplitPane(BGColoringModelCell settings, BGMetaEntity relatedMeta)
		{
			model = settings;
			meta = relatedMeta;
			var left = new BGColoringRelationList(relatedMeta);
			LeftView = left;
			RightView = new BGColoringRelationPane(left, settings);
			SetLeftWidth(160);
		}
	}
}
