/*
 * Concrete field of float lists registered as "listFloat" in the List folder; both constructors
 * forward to BGFieldListA<float>.
 */
namespace BansheeGz.BGDatabase
{
    /// <summary>Lists of float values</summary>
    [FieldDescriptor(Name = "listFloat", Folder = "List", ManagerType = "BansheeGz.BGDatabase.Editor.BGFieldManagerListFloat")]
    public class BGFieldListFloat : BGFieldListA<float>
    {
        public BGFieldListFloat(BGMetaEntity meta, string name) : base(meta, name)
        {
        }

        public BGFieldListFloat(BGMetaEntity meta, BGId id, string name) : base(meta, id, name)
        {
        }
    }
}
