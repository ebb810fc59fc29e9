/*
 * Concrete field of Quaternion lists registered as "listQuaternion" in the List folder; both
 * constructors forward to BGFieldListA<Quaternion> through no other members.
 */
namespace BansheeGz.BGDatabase
{
    /// <summary>Lists of Quaternion values</summary>
    [FieldDescriptor(Name = "listQuaternion", Folder = "List", ManagerType = "BansheeGz.BGDatabase.Editor.BGFieldManagerListQuaternion")]
    public class BGFieldListQuaternion : BGFieldListA<UnityEngine.Quaternion>
    {
        public BGFieldListQuaternion(BGMetaEntity meta, string name) : base(meta, name)
        {
        }

        public BGFieldListQuaternion(BGMetaEntity meta, BGId id, string name) : base(meta, id, name)
        {
        }
    }
}
