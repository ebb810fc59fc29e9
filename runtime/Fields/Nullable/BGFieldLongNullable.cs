/*
 * A concrete field type for nullable long values, named "long?" in the Nullable folder. All of its
 * behavior comes from BGFieldLongNullableContract and that class's generic base.
 */
namespace BansheeGz.BGDatabase
{
    /// <summary>Nullable long values</summary>
    [FieldDescriptor(Name = "long?", Folder = "Nullable", ManagerType = "BansheeGz.BGDatabase.Editor.BGFieldManagerLongNullable")]
    public class BGFieldLongNullable : BGFieldLongNullableContract
    {
        public BGFieldLongNullable(BGMetaEntity meta, string name) : base(meta, name)
        {
        }

        public BGFieldLongNullable(BGMetaEntity meta, BGId id, string name) : base(meta, id, name)
        {
        }
    }
}
