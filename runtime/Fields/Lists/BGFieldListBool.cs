/*
 * Concrete bool-list field registered as "listBool" in the List folder; both constructors forward
 * to BGFieldListA<bool>.
 */
namespace BansheeGz.BGDatabase
{
    /// <summary>Lists of bool values</summary>
    [FieldDescriptor(Name = "listBool", Folder = "List", ManagerType = "BansheeGz.BGDatabase.Editor.BGFieldManagerListBool")]
    public class BGFieldListBool : BGFieldListA<bool>
    {
        public BGFieldListBool(BGMetaEntity meta, string name) : base(meta, name)
        {
        }

        public BGFieldListBool(BGMetaEntity meta, BGId id, string name) : base(meta, id, name)
        {
        }
    }
}
