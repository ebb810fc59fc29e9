/*
 * A field type for decimal values, named "decimal" in the Primitive folder. Everything beyond the
 * two forwarding constructors comes from BGFieldValueA<decimal>.
 */
namespace BansheeGz.BGDatabase
{
    /// <summary>Decimal numbers</summary>
    [FieldDescriptor(Name = "decimal", Folder = "Primitive", ManagerType = "BansheeGz.BGDatabase.Editor.BGFieldManagerDecimal")]
    public class BGFieldDecimal : BGFieldValueA<decimal>
    {
        public BGFieldDecimal(BGMetaEntity meta, string name) : base(meta, name)
        {
        }

        public BGFieldDecimal(BGMetaEntity meta, BGId id, string name) : base(meta, id, name)
        {
        }
    }
}
