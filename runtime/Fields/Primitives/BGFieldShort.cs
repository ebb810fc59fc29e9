/*
 * A field type for short values, named "short" in the Primitive folder. Everything beyond the two
 * forwarding constructors comes from BGFieldValueA<short>.
 */
namespace BansheeGz.BGDatabase
{
    /// <summary>16-bit integers</summary>
    [FieldDescriptor(Name = "short", Folder = "Primitive", ManagerType = "BansheeGz.BGDatabase.Editor.BGFieldManagerShort")]
    public class BGFieldShort : BGFieldValueA<short>
    {
        public BGFieldShort(BGMetaEntity meta, string name) : base(meta, name)
        {
        }

        public BGFieldShort(BGMetaEntity meta, BGId id, string name) : base(meta, id, name)
        {
        }
    }
}
