/*
 * Concrete field of string lists registered as "listString"; it adds no members and forwards both
 * constructors to BGFieldListStringContract.
 */
namespace BansheeGz.BGDatabase
{
    /// <summary>Lists of texts</summary>
    [FieldDescriptor(Name = "listString", Folder = "List", ManagerType = "BansheeGz.BGDatabase.Editor.BGFieldManagerListString")]
    public class BGFieldListString : BGFieldListStringContract
    {
        public BGFieldListString(BGMetaEntity meta, string name) : base(meta, name)
        {
        }

        public BGFieldListString(BGMetaEntity meta, BGId id, string name) : base(meta, id, name)
        {
        }
    }
}
