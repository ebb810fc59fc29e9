/*
 * Concrete nullable bool field registered as "bool?" in the Nullable folder; both constructors
 * forward to BGFieldBoolNullableContract.
 */
namespace BansheeGz.BGDatabase
{
    /// <summary>Nullable bool values</summary>
    [FieldDescriptor(Name = "bool?", Folder = "Nullable", ManagerType = "BansheeGz.BGDatabase.Editor.BGFieldManagerBoolNullable")]
    public class BGFieldBoolNullable : BGFieldBoolNullableContract
    {
        public BGFieldBoolNullable(BGMetaEntity meta, string name) : base(meta, name)
        {
        }

        public BGFieldBoolNullable(BGMetaEntity meta, BGId id, string name) : base(meta, id, name)
        {
        }
    }
}
