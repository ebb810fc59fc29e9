/*
 * Concrete nullable double field registered as "double?" in the Nullable folder; both constructors
 * forward to BGFieldDoubleNullableContract.
 */
namespace BansheeGz.BGDatabase
{
    /// <summary>Nullable double values</summary>
    [FieldDescriptor(Name = "double?", Folder = "Nullable", ManagerType = "BansheeGz.BGDatabase.Editor.BGFieldManagerDoubleNullable")]
    public class BGFieldDoubleNullable : BGFieldDoubleNullableContract
    {
        public BGFieldDoubleNullable(BGMetaEntity meta, string name) : base(meta, name)
        {
        }

        public BGFieldDoubleNullable(BGMetaEntity meta, BGId id, string name) : base(meta, id, name)
        {
        }
    }
}
