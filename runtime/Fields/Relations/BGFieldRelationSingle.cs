namespace BansheeGz.BGDatabase
{
    /// <summary>A relation to one row of another table (or of the same one)</summary>
    [FieldDescriptor(Name = "relationSingle", Folder = "Relation", ManagerType = "BansheeGz.BGDatabase.Editor.BGFieldManagerRelationSingle")]
    public class BGFieldRelationSingle : BGFieldRelationSingleContract
    {
        public BGFieldRelationSingle(BGMetaEntity meta, string name, BGMetaEntity relatedMeta) : base(meta, name, relatedMeta)
        {
        }

        public BGFieldRelationSingle(BGMetaEntity meta, BGId id, string name) : base(meta, id, name)
        {
        }
    }
}
