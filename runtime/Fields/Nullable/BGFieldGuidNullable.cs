/*
 * Concrete nullable Guid field registered as "guid?" in the Nullable folder; both constructors
 * forward to BGFieldNullableA<Guid>.
 */
namespace BansheeGz.BGDatabase
{
    /// <summary>Nullable Guid values</summary>
    [FieldDescriptor(Name = "guid?", Folder = "Nullable", ManagerType = "BansheeGz.BGDatabase.Editor.BGFieldManagerGuidNullable")]
    public class BGFieldGuidNullable : BGFieldNullableA<System.Guid>
    {
        public BGFieldGuidNullable(BGMetaEntity meta, string name) : base(meta, name)
        {
        }

        public BGFieldGuidNullable(BGMetaEntity meta, BGId id, string name) : base(meta, id, name)
        {
        }
    }
}
