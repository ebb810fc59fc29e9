/*
 * A field type for nullable UnityEngine.Vector2 values, named "vector2?" in the Nullable folder.
 * It derives directly from BGFieldNullableA, and both constructors only pass their arguments on.
 */
namespace BansheeGz.BGDatabase
{
    /// <summary>Nullable Vector2 values</summary>
    [FieldDescriptor(Name = "vector2?", Folder = "Nullable", ManagerType = "BansheeGz.BGDatabase.Editor.BGFieldManagerVector2Nullable")]
    public class BGFieldVector2Nullable : BGFieldNullableA<UnityEngine.Vector2>
    {
        public BGFieldVector2Nullable(BGMetaEntity meta, string name) : base(meta, name)
        {
        }

        public BGFieldVector2Nullable(BGMetaEntity meta, BGId id, string name) : base(meta, id, name)
        {
        }
    }
}
