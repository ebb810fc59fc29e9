/*
 * A field type for int values, named "int" in the Primitive folder. Everything beyond the two
 * forwarding constructors comes from BGFieldValueA<int>.
 */
namespace BansheeGz.BGDatabase
{
    /// <summary>32-bit integers</summary>
    [FieldDescriptor(Name = "int", Folder = "Primitive", ManagerType = "BansheeGz.BGDatabase.Editor.BGFieldManagerInt")]
    public class BGFieldInt : BGFieldValueA<int>
    {
        public BGFieldInt(BGMetaEntity meta, string name) : base(meta, name)
        {
        }

        public BGFieldInt(BGMetaEntity meta, BGId id, string name) : base(meta, id, name)
        {
        }
    }
}
