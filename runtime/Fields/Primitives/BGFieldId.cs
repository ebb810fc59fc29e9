/*
 * A field type whose values are BGId, named "id" in the Primitive folder. Everything beyond the
 * two forwarding constructors comes from BGFieldValueA<BGId>.
 */
namespace BansheeGz.BGDatabase
{
    /// <summary>BGDatabase ids</summary>
    [FieldDescriptor(Name = "id", Folder = "Primitive", ManagerType = "BansheeGz.BGDatabase.Editor.BGFieldManagerId")]
    public class BGFieldId : BGFieldValueA<BGId>
    {
        public BGFieldId(BGMetaEntity meta, string name) : base(meta, name)
        {
        }

        public BGFieldId(BGMetaEntity meta, BGId id, string name) : base(meta, id, name)
        {
        }
    }
}
