/*
 * A field type for double values, named "double" in the Primitive folder. Everything beyond the
 * two forwarding constructors comes from BGFieldValueA<double>.
 */
namespace BansheeGz.BGDatabase
{
    /// <summary>Double precision numbers</summary>
    [FieldDescriptor(Name = "double", Folder = "Primitive", ManagerType = "BansheeGz.BGDatabase.Editor.BGFieldManagerDouble")]
    public class BGFieldDouble : BGFieldValueA<double>
    {
        public BGFieldDouble(BGMetaEntity meta, string name) : base(meta, name)
        {
        }

        public BGFieldDouble(BGMetaEntity meta, BGId id, string name) : base(meta, id, name)
        {
        }
    }
}
