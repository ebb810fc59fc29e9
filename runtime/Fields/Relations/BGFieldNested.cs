/*
 * Registers the "nested" field type. Both constructors pass through to BGFieldNestedContract; the
 * name-only one also creates the nested table and its owner relation.
 */
namespace BansheeGz.BGDatabase
{
    /// <summary>A nested table owned by this field's rows</summary>
    [FieldDescriptor(Name = "nested", Folder = "Relation", ManagerType = "BansheeGz.BGDatabase.Editor.BGFieldManagerNested")]
    public class BGFieldNested : BGFieldNestedContract
    {
        public BGFieldNested(BGMetaEntity meta, string name) : base(meta, name)
        {
        }

        public BGFieldNested(BGMetaEntity meta, BGId id, string name) : base(meta, id, name)
        {
        }
    }
}
