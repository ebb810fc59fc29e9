/*
 * Concrete field of Vector2 lists registered as "listVector2" in the List folder; both
 * constructors forward to BGFieldListA<Vector2>.
 */
namespace BansheeGz.BGDatabase
{
    /// <summary>Lists of Vector2 values</summary>
    [FieldDescriptor(Name = "listVector2", Folder = "List", ManagerType = "BansheeGz.BGDatabase.Editor.BGFieldManagerListVector2")]
    public class BGFieldListVector2 : BGFieldListA<UnityEngine.Vector2>
    {
        public BGFieldListVector2(BGMetaEntity meta, string name) : base(meta, name)
        {
        }

        public BGFieldListVector2(BGMetaEntity meta, BGId id, string name) : base(meta, id, name)
        {
        }
    }
}
