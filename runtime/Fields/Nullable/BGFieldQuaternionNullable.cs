/*
 * A field type for nullable UnityEngine.Quaternion values, named "quaternion?" in the Nullable
 * folder. It derives directly from BGFieldNullableA with no contract class, and both constructors
 * only pass their arguments on.
 */
namespace BansheeGz.BGDatabase
{
    /// <summary>Nullable Quaternion values</summary>
    [FieldDescriptor(Name = "quaternion?", Folder = "Nullable", ManagerType = "BansheeGz.BGDatabase.Editor.BGFieldManagerQuaternionNullable")]
    public class BGFieldQuaternionNullable : BGFieldNullableA<UnityEngine.Quaternion>
    {
        public BGFieldQuaternionNullable(BGMetaEntity meta, string name) : base(meta, name)
        {
        }

        public BGFieldQuaternionNullable(BGMetaEntity meta, BGId id, string name) : base(meta, id, name)
        {
        }
    }
}
