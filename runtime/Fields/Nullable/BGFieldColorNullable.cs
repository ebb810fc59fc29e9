/*
 * Concrete nullable Color field registered as "color?" in the Nullable folder; both constructors
 * forward to BGFieldNullableA<Color>.
 */
namespace BansheeGz.BGDatabase
{
    /// <summary>Nullable Color values</summary>
    [FieldDescriptor(Name = "color?", Folder = "Nullable", ManagerType = "BansheeGz.BGDatabase.Editor.BGFieldManagerColorNullable")]
    public class BGFieldColorNullable : BGFieldNullableA<UnityEngine.Color>
    {
        public BGFieldColorNullable(BGMetaEntity meta, string name) : base(meta, name)
        {
        }

        public BGFieldColorNullable(BGMetaEntity meta, BGId id, string name) : base(meta, id, name)
        {
        }
    }
}
