/*
 * Concrete long-list field registered as "listLong" in the List folder; both constructors forward
 * to BGFieldListA<long>.
 */
namespace BansheeGz.BGDatabase
{
    /// <summary>Lists of long values</summary>
    [FieldDescriptor(Name = "listLong", Folder = "List", ManagerType = "BansheeGz.BGDatabase.Editor.BGFieldManagerListLong")]
    public class BGFieldListLong : BGFieldListA<long>
    {
        public BGFieldListLong(BGMetaEntity meta, string name) : base(meta, name)
        {
        }

        public BGFieldListLong(BGMetaEntity meta, BGId id, string name) : base(meta, id, name)
        {
        }
    }
}
