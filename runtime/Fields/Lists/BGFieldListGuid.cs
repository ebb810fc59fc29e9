/*
 * Concrete field of Guid lists registered as "listGuid" in the List folder; both constructors
 * forward to BGFieldListA<Guid>.
 */
namespace BansheeGz.BGDatabase
{
    /// <summary>Lists of Guid values</summary>
    [FieldDescriptor(Name = "listGuid", Folder = "List", ManagerType = "BansheeGz.BGDatabase.Editor.BGFieldManagerListGuid")]
    public class BGFieldListGuid : BGFieldListA<System.Guid>
    {
        public BGFieldListGuid(BGMetaEntity meta, string name) : base(meta, name)
        {
        }

        public BGFieldListGuid(BGMetaEntity meta, BGId id, string name) : base(meta, id, name)
        {
        }
    }
}
