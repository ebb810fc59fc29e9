namespace BansheeGz.BGDatabase
{
    /// <summary>A relation to one row of any table that the view maps</summary>
    [FieldDescriptor(Name = "viewRelationSingle", Folder = "Relation", ManagerType = "BansheeGz.BGDatabase.Editor.BGFieldManagerViewRelationSingle")]
    public class BGFieldViewRelationSingle : BGFieldViewRelationSingleContract
    {
        public BGFieldViewRelationSingle(BGMetaEntity meta, string name, BGMetaView view) : base(meta, name, view)
        {
        }

        public BGFieldViewRelationSingle(BGMetaEntity meta, BGId id, string name) : base(meta, id, name)
        {
        }
    }
}
