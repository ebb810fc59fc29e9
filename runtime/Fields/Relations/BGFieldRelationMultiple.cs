namespace BansheeGz.BGDatabase
{
    /// <summary>A relation to a list of rows of another table (or of the same one)</summary>
    [FieldDescriptor(Name = "relationMultiple", Folder = "Relation", ManagerType = "BansheeGz.BGDatabase.Editor.BGFieldManagerRelationMultiple")]
    public class BGFieldRelationMultiple : BGFieldRelationMultipleContract
    {
        public BGFieldRelationMultiple(BGMetaEntity meta, string name, BGMetaEntity relatedMeta) : base(meta, name, relatedMeta)
        {
        }

        public BGFieldRelationMultiple(BGMetaEntity meta, BGId id, string name) : base(meta, id, name)
        {
        }
    }
}
