/*
 * Concrete field of Color lists registered as "listColor" in the List folder; both constructors
 * forward to BGFieldListA<Color>.
 */
namespace BansheeGz.BGDatabase
{
    /// <summary>Lists of Color values</summary>
    [FieldDescriptor(Name = "listColor", Folder = "List", ManagerType = "BansheeGz.BGDatabase.Editor.BGFieldManagerListColor")]
    public class BGFieldListColor : BGFieldListA<UnityEngine.Color>
    {
        public BGFieldListColor(BGMetaEntity meta, string name) : base(meta, name)
        {
        }

        public BGFieldListColor(BGMetaEntity meta, BGId id, string name) : base(meta, id, name)
        {
        }
    }
}
