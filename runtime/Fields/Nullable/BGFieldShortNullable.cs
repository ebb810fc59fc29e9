/*
 * A field type for nullable short values, named "short?" in the Nullable folder. It derives
 * directly from BGFieldNullableA, and both constructors only pass their arguments on.
 */
namespace BansheeGz.BGDatabase
{
    /// <summary>Nullable short values</summary>
    [FieldDescriptor(Name = "short?", Folder = "Nullable", ManagerType = "BansheeGz.BGDatabase.Editor.BGFieldManagerShortNullable")]
    public class BGFieldShortNullable : BGFieldNullableA<short>
    {
        public BGFieldShortNullable(BGMetaEntity meta, string name) : base(meta, name)
        {
        }

        public BGFieldShortNullable(BGMetaEntity meta, BGId id, string name) : base(meta, id, name)
        {
        }
    }
}
