/*
 * Concrete field of double lists registered as "listDouble" in the List folder; both constructors
 * forward to BGFieldListA<double>.
 */
namespace BansheeGz.BGDatabase
{
    /// <summary>Lists of double values</summary>
    [FieldDescriptor(Name = "listDouble", Folder = "List", ManagerType = "BansheeGz.BGDatabase.Editor.BGFieldManagerListDouble")]
    public class BGFieldListDouble : BGFieldListA<double>
    {
        public BGFieldListDouble(BGMetaEntity meta, string name) : base(meta, name)
        {
        }

        public BGFieldListDouble(BGMetaEntity meta, BGId id, string name) : base(meta, id, name)
        {
        }
    }
}
