/*
 * Concrete field of Vector4 lists registered as "listVector4" in the List folder; both
 * constructors forward to BGFieldListA<Vector4>.
 */
namespace BansheeGz.BGDatabase
{
    /// <summary>Lists of Vector4 values</summary>
    [FieldDescriptor(Name = "listVector4", Folder = "List", ManagerType = "BansheeGz.BGDatabase.Editor.BGFieldManagerListVector4")]
    public class BGFieldListVector4 : BGFieldListA<UnityEngine.Vector4>
    {
        public BGFieldListVector4(BGMetaEntity meta, string name) : base(meta, name)
        {
        }

        public BGFieldListVector4(BGMetaEntity meta, BGId id, string name) : base(meta, id, name)
        {
        }
    }
}
