/*
 * A concrete single-line text field named "string" in the Primitive folder. It adds only the
 * descriptor; its text conversion comes from BGFieldStringAContract.
 */
namespace BansheeGz.BGDatabase
{
    /// <summary>Single line texts</summary>
    [FieldDescriptor(Name = "string", Folder = "Primitive", ManagerType = "BansheeGz.BGDatabase.Editor.BGFieldManagerString")]
    public class BGFieldString : BGFieldStringContract
    {
        public BGFieldString(BGMetaEntity meta, string name) : base(meta, name)
        {
        }

        public BGFieldString(BGMetaEntity meta, BGId id, string name) : base(meta, id, name)
        {
        }
    }
}
