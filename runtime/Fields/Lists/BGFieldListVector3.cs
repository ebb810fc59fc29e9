/*
 * Concrete field of Vector3 lists registered as "listVector3" in the List folder; both
 * constructors forward to BGFieldListA<Vector3>.
 */
namespace BansheeGz.BGDatabase
{
    /// <summary>Lists of Vector3 values</summary>
    [FieldDescriptor(Name = "listVector3", Folder = "List", ManagerType = "BansheeGz.BGDatabase.Editor.BGFieldManagerListVector3")]
    public class BGFieldListVector3 : BGFieldListA<UnityEngine.Vector3>
    {
        public BGFieldListVector3(BGMetaEntity meta, string name) : base(meta, name)
        {
        }

        public BGFieldListVector3(BGMetaEntity meta, BGId id, string name) : base(meta, id, name)
        {
        }
    }
}
