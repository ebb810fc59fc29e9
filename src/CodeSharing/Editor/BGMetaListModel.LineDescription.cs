namespace BansheeGz.BGDatabase.Editor
{
    public partial class BGMetaListModel
    {
        /// <summary>A line of the table list settings: a table or a separator</summary>
        public class LineDescription : MetaListItemModel
        {
            public LineDescription(BGMetaEntity meta) : base(meta)
            {
            }

            public LineDescription(string separatorName) : base(separatorName)
            {
            }
        }
    }
}
