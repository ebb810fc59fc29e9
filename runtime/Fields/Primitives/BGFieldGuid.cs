/*
 * A field type for System.Guid values, named "guid" in the Primitive folder. Everything beyond the
 * two forwarding constructors comes from BGFieldValueA<Guid>.
 */
namespace BansheeGz.BGDatabase
{
    /// <summary>Guids</summary>
    [FieldDescriptor(Name = "guid", Folder = "Primitive", ManagerType = "BansheeGz.BGDatabase.Editor.BGFieldManagerGuid")]
    public class BGFieldGuid : BGFieldValueA<System.Guid>
    {
        public BGFieldGuid(BGMetaEntity meta, string name) : base(meta, name)
        {
        }

        public BGFieldGuid(BGMetaEntity meta, BGId id, string name) : base(meta, id, name)
        {
        }
    }
}
