/*
 * A field type for nullable UnityEngine.Vector3 values, named "vector3?" in the Nullable folder.
 * It derives directly from BGFieldNullableA, and both constructors only pass their arguments on.
 */
namespace BansheeGz.BGDatabase
{
    /// <summary>Nullable Vector3 values</summary>
    [FieldDescriptor(Name = "vector3?", Folder = "Nullable", ManagerType = "BansheeGz.BGDatabase.Editor.BGFieldManagerVector3Nullable")]
    public class BGFieldVector3Nullable : BGFieldNullableA<UnityEngine.Vector3>
    {
        public BGFieldVector3Nullable(BGMetaEntity meta, string name) : base(meta, name)
        {
        }

        public BGFieldVector3Nullable(BGMetaEntity meta, BGId id, string name) : base(meta, id, name)
        {
        }
    }
}
