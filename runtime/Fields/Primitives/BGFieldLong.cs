/*
 * A field type for long values, named "long" in the Primitive folder. Everything beyond the two
 * forwarding constructors comes from BGFieldValueA<long>.
 */
namespace BansheeGz.BGDatabase
{
    /// <summary>64-bit integers</summary>
    [FieldDescriptor(Name = "long", Folder = "Primitive", ManagerType = "BansheeGz.BGDatabase.Editor.BGFieldManagerLong")]
    public class BGFieldLong : BGFieldValueA<long>
    {
        public BGFieldLong(BGMetaEntity meta, string name) : base(meta, name)
        {
        }

        public BGFieldLong(BGMetaEntity meta, BGId id, string name) : base(meta, id, name)
        {
        }
    }
}
