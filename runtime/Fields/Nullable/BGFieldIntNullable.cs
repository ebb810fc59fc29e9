/*
 * A concrete field type for nullable int values, named "int?" in the Nullable folder. All of its
 * behavior comes from BGFieldIntNullableContract and that class's generic base.
 */
namespace BansheeGz.BGDatabase
{
    /// <summary>Nullable int values</summary>
    [FieldDescriptor(Name = "int?", Folder = "Nullable", ManagerType = "BansheeGz.BGDatabase.Editor.BGFieldManagerIntNullable")]
    public class BGFieldIntNullable : BGFieldIntNullableContract
    {
        public BGFieldIntNullable(BGMetaEntity meta, string name) : base(meta, name)
        {
        }

        public BGFieldIntNullable(BGMetaEntity meta, BGId id, string name) : base(meta, id, name)
        {
        }
    }
}
