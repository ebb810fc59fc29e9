/*
 * Concrete int-list field registered as "listInt" in the List folder; both constructors forward to
 * BGFieldListA<int>.
 */
namespace BansheeGz.BGDatabase
{
    /// <summary>Lists of int values</summary>
    [FieldDescriptor(Name = "listInt", Folder = "List", ManagerType = "BansheeGz.BGDatabase.Editor.BGFieldManagerListInt")]
    public class BGFieldListInt : BGFieldListA<int>
    {
        public BGFieldListInt(BGMetaEntity meta, string name) : base(meta, name)
        {
        }

        public BGFieldListInt(BGMetaEntity meta, BGId id, string name) : base(meta, id, name)
        {
        }
    }
}
