/*
 * A field type for plain byte values, named "byte" in the Primitive folder. Everything beyond the
 * two forwarding constructors comes from BGFieldValueA<byte>.
 */
namespace BansheeGz.BGDatabase
{
    /// <summary>Bytes</summary>
    [FieldDescriptor(Name = "byte", Folder = "Primitive", ManagerType = "BansheeGz.BGDatabase.Editor.BGFieldManagerByte")]
    public class BGFieldByte : BGFieldValueA<byte>
    {
        public BGFieldByte(BGMetaEntity meta, string name) : base(meta, name)
        {
        }

        public BGFieldByte(BGMetaEntity meta, BGId id, string name) : base(meta, id, name)
        {
        }
    }
}
