/*
 * Concrete nullable byte field registered as "byte?" in the Nullable folder; both constructors
 * forward to BGFieldNullableA<byte>.
 */
namespace BansheeGz.BGDatabase
{
    /// <summary>Nullable byte values</summary>
    [FieldDescriptor(Name = "byte?", Folder = "Nullable", ManagerType = "BansheeGz.BGDatabase.Editor.BGFieldManagerByteNullable")]
    public class BGFieldByteNullable : BGFieldNullableA<byte>
    {
        public BGFieldByteNullable(BGMetaEntity meta, string name) : base(meta, name)
        {
        }

        public BGFieldByteNullable(BGMetaEntity meta, BGId id, string name) : base(meta, id, name)
        {
        }
    }
}
