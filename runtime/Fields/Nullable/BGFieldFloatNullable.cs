/*
 * Concrete nullable float field registered as "float?" in the Nullable folder; both constructors
 * forward to BGFieldFloatNullableContract.
 */
namespace BansheeGz.BGDatabase
{
    /// <summary>Nullable float values</summary>
    [FieldDescriptor(Name = "float?", Folder = "Nullable", ManagerType = "BansheeGz.BGDatabase.Editor.BGFieldManagerFloatNullable")]
    public class BGFieldFloatNullable : BGFieldFloatNullableContract
    {
        public BGFieldFloatNullable(BGMetaEntity meta, string name) : base(meta, name)
        {
        }

        public BGFieldFloatNullable(BGMetaEntity meta, BGId id, string name) : base(meta, id, name)
        {
        }
    }
}
