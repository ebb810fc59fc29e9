/*
 * A field type for float values, named "float" in the Primitive folder. Everything beyond the two
 * forwarding constructors comes from BGFieldValueA<float>.
 */
namespace BansheeGz.BGDatabase
{
    /// <summary>Single precision numbers</summary>
    [FieldDescriptor(Name = "float", Folder = "Primitive", ManagerType = "BansheeGz.BGDatabase.Editor.BGFieldManagerFloat")]
    public class BGFieldFloat : BGFieldValueA<float>
    {
        public BGFieldFloat(BGMetaEntity meta, string name) : base(meta, name)
        {
        }

        public BGFieldFloat(BGMetaEntity meta, BGId id, string name) : base(meta, id, name)
        {
        }
    }
}
