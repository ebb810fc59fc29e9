/*
 * A field type for plain bool values, named "bool" in the Primitive folder. Everything beyond the
 * two forwarding constructors comes from BGFieldValueA<bool>.
 */
namespace BansheeGz.BGDatabase
{
    /// <summary>Boolean values</summary>
    [FieldDescriptor(Name = "bool", Folder = "Primitive", ManagerType = "BansheeGz.BGDatabase.Editor.BGFieldManagerBool")]
    public class BGFieldBool : BGFieldValueA<bool>
    {
        public BGFieldBool(BGMetaEntity meta, string name) : base(meta, name)
        {
        }

        public BGFieldBool(BGMetaEntity meta, BGId id, string name) : base(meta, id, name)
        {
        }
    }
}
