/*
 * A field type for nullable UnityEngine.Vector4 values, named "vector4?" in the Nullable folder.
 * It derives directly from BGFieldNullableA, and both constructors only pass their arguments on.
 */
namespace BansheeGz.BGDatabase
{
    /// <summary>Nullable Vector4 values</summary>
    [FieldDescriptor(Name = "vector4?", Folder = "Nullable", ManagerType = "BansheeGz.BGDatabase.Editor.BGFieldManagerVector4Nullable")]
    public class BGFieldVector4Nullable : BGFieldNullableA<UnityEngine.Vector4>
    {
        public BGFieldVector4Nullable(BGMetaEntity meta, string name) : base(meta, name)
        {
        }

        public BGFieldVector4Nullable(BGMetaEntity meta, BGId id, string name) : base(meta, id, name)
        {
        }
    }
}
